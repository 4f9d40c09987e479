/*
 * Document model and event service shared by workflows and their callers. DocumentService raises
 * assign, approve and reject events whose args carry the document and its WorkflowId. The
 * [ExternalDataExchange] interface lets an ExternalDataExchangeService hook those events and route
 * each one to the matching instance.
 */
using System;
using System.Collections.Generic;
using System.Workflow.Activities;

namespace MIBERA.Workflow.DocumentBase
{
    public enum Category
    {
        All
    }

    public interface IDocument
    {
        Guid WorkflowId { get; set; }
        string Status { get; set; }
        string AssignedTo { get; set; }

        bool TryGetValue(string control, out string value);
    }

    /// <summary>
    /// The control entries and TryGetValue come from Dictionary, so keys are compared
    /// case-sensitively.
    /// </summary>
    public class Document : Dictionary<string, string>, IDocument
    {
        public Guid WorkflowId { get; set; }
        public string Status { get; set; }
        public string AssignedTo { get; set; }
    }

    /// <summary>
    /// The exchange refuses to deliver args whose type lacks this attribute, and it checks without
    /// inheritance, so a subclass must carry the attribute itself.
    /// </summary>
    [Serializable]
    public class DocumentEventArgs : ExternalDataEventArgs
    {
        /// <summary>
        /// WorkflowId is read once here as InstanceId, so it must be set before an event is raised.
        /// Later changes to the document don't redirect the event.
        /// </summary>
        public DocumentEventArgs(IDocument document) : base(document.WorkflowId)
        {
            Document = document;
        }

        public IDocument Document { get; }
        public string EmployeeName { get; set; }
        public string Comments { get; set; }
        public string Attachments { get; set; }
    }

    [ExternalDataExchange]
    public interface IDocumentService
    {
        event EventHandler<DocumentEventArgs> RaiseAssignDocumentWorkflowEvent;
        event EventHandler<DocumentEventArgs> RaiseApproveDocumentWorkflowEvent;
        event EventHandler<DocumentEventArgs> RaiseRejectDocumentWorkflowEvent;
    }

    public class DocumentService : IDocumentService
    {
        public event EventHandler<DocumentEventArgs> RaiseAssignDocumentWorkflowEvent;
        public event EventHandler<DocumentEventArgs> RaiseApproveDocumentWorkflowEvent;
        public event EventHandler<DocumentEventArgs> RaiseRejectDocumentWorkflowEvent;

        public void Assign(IDocument document, string employeeName, string comments, string attachments)
        {
            // With no subscriber, as when the service was never added to an exchange, the call
            // does nothing.
            RaiseAssignDocumentWorkflowEvent?.Invoke(this, new DocumentEventArgs(document) { EmployeeName = employeeName, Comments = comments, Attachments = attachments });
        }

        public void Approve(IDocument document)
        {
            RaiseApproveDocumentWorkflowEvent?.Invoke(this, new DocumentEventArgs(document));
        }

        public void Reject(IDocument document)
        {
            RaiseRejectDocumentWorkflowEvent?.Invoke(this, new DocumentEventArgs(document));
        }
    }
}

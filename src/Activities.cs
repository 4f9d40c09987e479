/*
 * Activities for a workflow rooted in a SquentialWF, which each activity finds by walking Parent
 * links and then reads or writes by property name through its indexer. ImportPageActivity copies
 * document control values or defaults onto the root, and InitiatorActivity records the current
 * principal's name. The event activities take DocumentEventArgs and update the shared IDocument's
 * AssignedTo or Status. DatabaseActivity runs a stored procedure with bound parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using MIBERA.Workflow.Data;
using MIBERA.Workflow.DocumentBase;

namespace MIBERA.Workflow.Activities
{
    public enum ParameterType
    {
        Control
    }

    /// <summary>
    /// Name is both the document key that ImportPageActivity reads and the root property it writes.
    /// Value is the fallback when the document lacks that key. Type is not read here.
    /// </summary>
    public class Parameter
    {
        public string Name { get; set; }
        public ParameterType Type { get; set; }
        public string Value { get; set; }
    }

    public class SquentialWF : SequentialWorkflowActivity
    {
        public Category Category { get; set; }

        /// <summary>
        /// Looks up a public property of the runtime type by exact name. An unknown name gives a
        /// null PropertyInfo and a NullReferenceException, and a value of the wrong type makes
        /// SetValue throw.
        /// </summary>
        internal object this[string property]
        {
            get { return GetType().GetProperty(property).GetValue(this); }
            set { GetType().GetProperty(property).SetValue(this, value); }
        }

        internal static SquentialWF Of(Activity activity)
        {
            // Climbs Parent links until an activity is a SquentialWF. If none is found, the walk
            // reaches a null parent and throws NullReferenceException.
            return activity as SquentialWF ?? Of(activity.Parent);
        }
    }

    public class ImportPageActivity : Activity
    {
        public string ActionButton { get; set; }
        public string FilePath { get; set; }
        public List<Parameter> DynamicProperties { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            SquentialWF workflow = SquentialWF.Of(this);
            IDocument document = (IDocument)workflow["Document"];
            foreach (Parameter parameter in DynamicProperties)
            {
                // The document value wins: with chkDelete = "True" in the document, the root gets
                // "True", while a control missing from the document gets Parameter.Value.
                workflow[parameter.Name] = document.TryGetValue(parameter.Name, out string value) ? value : parameter.Value;
            }
            return ActivityExecutionStatus.Closed;
        }
    }

    public class InitiatorActivity : Activity
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // With no principal or no identity, Initiator is set to null.
            SquentialWF.Of(this)["Initiator"] = Thread.CurrentPrincipal?.Identity?.Name;
            return ActivityExecutionStatus.Closed;
        }
    }

    public class AssignDocumentActivity : HandleExternalEventActivity
    {
        public IDocument Document { get; set; }
        public string EmployeeName { get; set; }
        public string sComments { get; set; }
        public string sAttachments { get; set; }

        protected override void OnInvoked(EventArgs e)
        {
            DocumentEventArgs args = (DocumentEventArgs)e;
            Document = args.Document;
            EmployeeName = args.EmployeeName;
            sComments = args.Comments;
            sAttachments = args.Attachments;
            // Writes to the IDocument carried by the event, so any holder of that same object sees
            // the new assignee.
            Document.AssignedTo = EmployeeName;
        }
    }

    public class DocumentActionActivity : HandleExternalEventActivity
    {
        public string ActionTitle { get; set; }
        public IDocument Document { get; set; }

        protected override void OnInvoked(EventArgs e)
        {
            Document = ((DocumentEventArgs)e).Document;
            // Status becomes the configured ActionTitle. The two subclasses below add nothing, so
            // approve and reject differ only in their ActionTitle and EventName.
            Document.Status = ActionTitle;
        }
    }

    public class ApproveDocumentActivity : DocumentActionActivity
    {
    }

    public class RejectDocumentActivity : DocumentActionActivity
    {
    }

    public class DatabaseActivity : Activity
    {
        public DatabaseActivity()
        {
            // Created with this activity as owner so that each added binding resolves its
            // ActivityBind against this activity's workflow tree.
            ParameterBindings = new WorkflowParameterBindingCollection(this);
        }

        public string CommandText { get; set; }
        public ConnectionString ConnectionString { get; set; }
        public DataSet DataSet { get; set; }
        public bool ExecuteDataset { get; set; }
        public WorkflowParameterBindingCollection ParameterBindings { get; }
        public int RowsAffected { get; set; }
        public string SourceTable { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // Read first, so an unsupported DatasourceType throws NotSupportedException before any
            // connection exists.
            DbProviderFactory factory = ConnectionString.Factory;
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = ConnectionString.ConnectionStringText;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = CommandText;
                // CommandText is the name of a stored procedure, not SQL text.
                command.CommandType = CommandType.StoredProcedure;
                foreach (WorkflowParameterBinding binding in ParameterBindings)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = binding.ParameterName;
                    // A null binding value is sent as DBNull.Value so that the procedure receives
                    // SQL NULL.
                    parameter.Value = binding.Value ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
                // Each run produces one result: either DataSet gets a new set filled into a table
                // named SourceTable ("Table" if null), or RowsAffected gets the non-query count.
                // The other property keeps its previous value.
                if (ExecuteDataset)
                {
                    DbDataAdapter adapter = factory.CreateDataAdapter();
                    adapter.SelectCommand = command;
                    DataSet = new DataSet();
                    adapter.Fill(DataSet, SourceTable ?? "Table");
                }
                else
                {
                    RowsAffected = command.ExecuteNonQuery();
                }
            }
            return ActivityExecutionStatus.Closed;
        }
    }
}

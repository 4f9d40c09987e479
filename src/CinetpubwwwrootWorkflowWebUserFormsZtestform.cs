/*
 * Builds a sequential document workflow whose steps run in the order they are added to its
 * activity list. The steps are: import a web form page, run the initiator step, assign the
 * document, then wait for either an approve event or a reject event. Dependency properties hold
 * the workflow's state. Seven of them carry form control values, named to match the page's
 * parameter list, and they sit beside the instance id, the initiator and the document. Activity
 * bindings read these properties by name, which passes the form and document values into the
 * database step that follows approval.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Runtime;
using MIBERA.Workflow.Activities;
using MIBERA.Workflow.Data;
using MIBERA.Workflow.DocumentBase;

namespace MIBERA
{
    public class MyWorkflow: SquentialWF
    {
        #region Designer generated code


        private RejectDocumentActivity rejectDocumentActivity1;

        /// <summary>
        /// Sits in the approve branch after the approve step, so it runs only when approval arrives
        /// first and never on the reject path.
        /// </summary>
        private DatabaseActivity databaseActivity66;

        private ApproveDocumentActivity approveDocumentActivity1;

        private EventDrivenActivity eventDrivenActivity2;

        private EventDrivenActivity eventDrivenActivity1;

        private ListenActivity listenActivity1;

        private AssignDocumentActivity assignDocumentActivity1;

        private InitiatorActivity initiatorActivity1;

        private ImportPageActivity importPageActivity1;

        public Guid WFInstanceID
        {
            get
            {
                return ((System.Guid)(base.GetValue(MyWorkflow.WFInstanceIDProperty)));
            }
            set
            {
                base.SetValue(MyWorkflow.WFInstanceIDProperty, value);
            }
        }
        public String Initiator
        {
            get
            {
                return ((String)(base.GetValue(MyWorkflow.InitiatorProperty)));
            }
            set
            {
                base.SetValue(MyWorkflow.InitiatorProperty, value);
            }
        }
        public IDocument Document
        {
            get
            {
                return ((IDocument)(base.GetValue(MyWorkflow.DocumentProperty)));
            }
            set
            {
                base.SetValue(MyWorkflow.DocumentProperty, value);
            }
        }
        /// <summary>
        /// A database binding reads this by the string path "ctrlvalueofPRValue" as the PR_ID
        /// parameter. Renaming the property without changing that path breaks the binding.
        /// </summary>
        public String ctrlvalueofPRValue
        {
            get
            {
                return ((String)(base.GetValue(MyWorkflow.ctrlvalueofPRValueProperty)));
            }
            set
            {
                base.SetValue(MyWorkflow.ctrlvalueofPRValueProperty, value);
            }
        }
        public String ctrlvalueofPRText
        {
            get
            {
                return ((String)(base.GetValue(MyWorkflow.ctrlvalueofPRTextProperty)));
            }
            set
            {
                base.SetValue(MyWorkflow.ctrlvalueofPRTextProperty, value);
            }
        }
        public String wfDropDownList16414Value
        {
            get
            {
                return ((String)(base.GetValue(MyWorkflow.wfDropDownList16414ValueProperty)));
            }
            set
            {
                base.SetValue(MyWorkflow.wfDropDownList16414ValueProperty, value);
            }
        }
        public String wfDropDownList16414Text
        {
            get
            {
                return ((String)(base.GetValue(MyWorkflow.wfDropDownList16414TextProperty)));
            }
            set
            {
                base.SetValue(MyWorkflow.wfDropDownList16414TextProperty, value);
            }
        }
        public String chkDelete
        {
            get
            {
                return ((String)(base.GetValue(MyWorkflow.chkDeleteProperty)));
            }
            set
            {
                base.SetValue(MyWorkflow.chkDeleteProperty, value);
            }
        }
        public String ctrlwfTextBoxOnly16415
        {
            get
            {
                return ((String)(base.GetValue(MyWorkflow.ctrlwfTextBoxOnly16415Property)));
            }
            set
            {
                base.SetValue(MyWorkflow.ctrlwfTextBoxOnly16415Property, value);
            }
        }
        public String wfTextBoxOnly12999
        {
            get
            {
                return ((String)(base.GetValue(MyWorkflow.wfTextBoxOnly12999Property)));
            }
            set
            {
                base.SetValue(MyWorkflow.wfTextBoxOnly12999Property, value);
            }
        }

        /// <summary>
        /// Each Register call uses the property's name as a string. The page parameter names and
        /// binding paths match these strings, so a renamed property needs all three changed
        /// together.
        /// </summary>
        public static DependencyProperty WFInstanceIDProperty = System.Workflow.ComponentModel.DependencyProperty.Register("WFInstanceID", typeof(System.Guid), typeof(MIBERA.MyWorkflow));

        public static DependencyProperty InitiatorProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Initiator", typeof(System.String), typeof(MIBERA.MyWorkflow));

        public static DependencyProperty DocumentProperty = System.Workflow.ComponentModel.DependencyProperty.Register("Document", typeof(MIBERA.Workflow.DocumentBase.IDocument), typeof(MIBERA.MyWorkflow));

        public static DependencyProperty ctrlvalueofPRValueProperty = System.Workflow.ComponentModel.DependencyProperty.Register("ctrlvalueofPRValue", typeof(System.String), typeof(MIBERA.MyWorkflow));

        public static DependencyProperty ctrlvalueofPRTextProperty = System.Workflow.ComponentModel.DependencyProperty.Register("ctrlvalueofPRText", typeof(System.String), typeof(MIBERA.MyWorkflow));

        public static DependencyProperty wfDropDownList16414ValueProperty = System.Workflow.ComponentModel.DependencyProperty.Register("wfDropDownList16414Value", typeof(System.String), typeof(MIBERA.MyWorkflow));

        public static DependencyProperty wfDropDownList16414TextProperty = System.Workflow.ComponentModel.DependencyProperty.Register("wfDropDownList16414Text", typeof(System.String), typeof(MIBERA.MyWorkflow));

        public static DependencyProperty chkDeleteProperty = System.Workflow.ComponentModel.DependencyProperty.Register("chkDelete", typeof(System.String), typeof(MIBERA.MyWorkflow));

        public static DependencyProperty ctrlwfTextBoxOnly16415Property = System.Workflow.ComponentModel.DependencyProperty.Register("ctrlwfTextBoxOnly16415", typeof(System.String), typeof(MIBERA.MyWorkflow));

        public static DependencyProperty wfTextBoxOnly12999Property = System.Workflow.ComponentModel.DependencyProperty.Register("wfTextBoxOnly12999", typeof(System.String), typeof(MIBERA.MyWorkflow));
        /// <summary>
        /// Each new instance builds its own activity tree.
        /// </summary>
        public MyWorkflow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The method brackets all edits between setting CanModifyActivities to true and setting it
        /// back to false. The listen step holds two event-driven branches, and whichever branch's
        /// event arrives first runs. The first branch runs approve, then the database command. The
        /// second branch runs only reject. The database command takes three parameters: PR_ID bound
        /// to ctrlvalueofPRValue, WFL_ID bound to Document.WorkflowId, and P_A set to a fixed
        /// literal. The two bound values are read when the bindings are evaluated, not here. The
        /// page import lists seven control parameters, each with an empty value and each named
        /// after a string property of this class. The assign, approve and reject steps start with a
        /// null Document.
        /// </summary>
        private void InitializeComponent()
        {
            this.CanModifyActivities = true;
            MIBERA.Workflow.Data.ConnectionString connectionstring1 = new MIBERA.Workflow.Data.ConnectionString();
            System.Workflow.ComponentModel.ActivityBind activitybind1 = new System.Workflow.ComponentModel.ActivityBind();
            System.Workflow.ComponentModel.WorkflowParameterBinding workflowparameterbinding1 = new System.Workflow.ComponentModel.WorkflowParameterBinding();
            System.Workflow.ComponentModel.ActivityBind activitybind2 = new System.Workflow.ComponentModel.ActivityBind();
            System.Workflow.ComponentModel.WorkflowParameterBinding workflowparameterbinding2 = new System.Workflow.ComponentModel.WorkflowParameterBinding();
            System.Workflow.ComponentModel.WorkflowParameterBinding workflowparameterbinding3 = new System.Workflow.ComponentModel.WorkflowParameterBinding();
            MIBERA.Workflow.Activities.Parameter parameter1 = new MIBERA.Workflow.Activities.Parameter();
            MIBERA.Workflow.Activities.Parameter parameter2 = new MIBERA.Workflow.Activities.Parameter();
            MIBERA.Workflow.Activities.Parameter parameter3 = new MIBERA.Workflow.Activities.Parameter();
            MIBERA.Workflow.Activities.Parameter parameter4 = new MIBERA.Workflow.Activities.Parameter();
            MIBERA.Workflow.Activities.Parameter parameter5 = new MIBERA.Workflow.Activities.Parameter();
            MIBERA.Workflow.Activities.Parameter parameter6 = new MIBERA.Workflow.Activities.Parameter();
            MIBERA.Workflow.Activities.Parameter parameter7 = new MIBERA.Workflow.Activities.Parameter();
            System.Collections.Generic.List<MIBERA.Workflow.Activities.Parameter> parameterlist1 = new System.Collections.Generic.List<MIBERA.Workflow.Activities.Parameter>();
            this.rejectDocumentActivity1 = new MIBERA.Workflow.Activities.RejectDocumentActivity();
            this.databaseActivity66 = new MIBERA.Workflow.Activities.DatabaseActivity();
            this.approveDocumentActivity1 = new MIBERA.Workflow.Activities.ApproveDocumentActivity();
            this.eventDrivenActivity2 = new System.Workflow.Activities.EventDrivenActivity();
            this.eventDrivenActivity1 = new System.Workflow.Activities.EventDrivenActivity();
            this.listenActivity1 = new System.Workflow.Activities.ListenActivity();
            this.assignDocumentActivity1 = new MIBERA.Workflow.Activities.AssignDocumentActivity();
            this.initiatorActivity1 = new MIBERA.Workflow.Activities.InitiatorActivity();
            this.importPageActivity1 = new MIBERA.Workflow.Activities.ImportPageActivity();
            // 
            // rejectDocumentActivity1
            // 
            this.rejectDocumentActivity1.ActionTitle = "Reject";
            this.rejectDocumentActivity1.Document = null;
            this.rejectDocumentActivity1.EventName = "RaiseRejectDocumentWorkflowEvent";
            this.rejectDocumentActivity1.InterfaceType = typeof(MIBERA.Workflow.DocumentBase.IDocumentService);
            this.rejectDocumentActivity1.Name = "rejectDocumentActivity1";
            // 
            // databaseActivity66
            // 
            this.databaseActivity66.CommandText = "XXX";
            connectionstring1.ConnectionStringText = "DATA SOURCE=mcm;PERSIST SECURITY INFO=True;USER ID=WFL;PASSWORD=<password>";
            connectionstring1.DatasourceType = 1;
            connectionstring1.Name = "";
            this.databaseActivity66.ConnectionString = connectionstring1;

            this.databaseActivity66.DataSet = null;
            this.databaseActivity66.ExecuteDataset = true;
            this.databaseActivity66.Name = "databaseActivity66";
            activitybind1.Name = "MyWorkflow";
            activitybind1.Path = "ctrlvalueofPRValue";
            workflowparameterbinding1.ParameterName = "PR_ID";
            workflowparameterbinding1.SetBinding(System.Workflow.ComponentModel.WorkflowParameterBinding.ValueProperty, activitybind1);
            activitybind2.Name = "MyWorkflow";
            activitybind2.Path = "Document.WorkflowId";
            workflowparameterbinding2.ParameterName = "WFL_ID";
            workflowparameterbinding2.SetBinding(System.Workflow.ComponentModel.WorkflowParameterBinding.ValueProperty, activitybind2);
            workflowparameterbinding3.ParameterName = "P_A";
            workflowparameterbinding3.Value = "sdfsdfsdfsdf";
            this.databaseActivity66.ParameterBindings.Add(workflowparameterbinding1);
            this.databaseActivity66.ParameterBindings.Add(workflowparameterbinding2);
            this.databaseActivity66.ParameterBindings.Add(workflowparameterbinding3);
            this.databaseActivity66.RowsAffected = 0;
            this.databaseActivity66.SourceTable = null;
            // 
            // approveDocumentActivity1
            // 
            this.approveDocumentActivity1.ActionTitle = "Approve";
            this.approveDocumentActivity1.Document = null;
            this.approveDocumentActivity1.EventName = "RaiseApproveDocumentWorkflowEvent";
            this.approveDocumentActivity1.InterfaceType = typeof(MIBERA.Workflow.DocumentBase.IDocumentService);
            this.approveDocumentActivity1.Name = "approveDocumentActivity1";
            // 
            // eventDrivenActivity2
            // 
            this.eventDrivenActivity2.Activities.Add(this.rejectDocumentActivity1);
            this.eventDrivenActivity2.Name = "eventDrivenActivity2";
            // 
            // eventDrivenActivity1
            // 
            this.eventDrivenActivity1.Activities.Add(this.approveDocumentActivity1);
            this.eventDrivenActivity1.Activities.Add(this.databaseActivity66);
            this.eventDrivenActivity1.Name = "eventDrivenActivity1";
            // 
            // listenActivity1
            // 
            this.listenActivity1.Activities.Add(this.eventDrivenActivity1);
            this.listenActivity1.Activities.Add(this.eventDrivenActivity2);
            this.listenActivity1.Name = "listenActivity1";
            // 
            // assignDocumentActivity1
            // 
            this.assignDocumentActivity1.Document = null;
            this.assignDocumentActivity1.EmployeeName = null;
            this.assignDocumentActivity1.EventName = "RaiseAssignDocumentWorkflowEvent";
            this.assignDocumentActivity1.InterfaceType = typeof(MIBERA.Workflow.DocumentBase.IDocumentService);
            this.assignDocumentActivity1.Name = "assignDocumentActivity1";
            this.assignDocumentActivity1.sAttachments = null;
            this.assignDocumentActivity1.sComments = null;
            // 
            // initiatorActivity1
            // 
            this.initiatorActivity1.Name = "initiatorActivity1";
            // 
            // importPageActivity1
            // 
            this.importPageActivity1.ActionButton = "btnSubmit";
            parameter1.Name = "wfTextBoxOnly12999";
            parameter1.Type = MIBERA.Workflow.Activities.ParameterType.Control;
            parameter1.Value = "";
            parameter2.Name = "ctrlwfTextBoxOnly16415";
            parameter2.Type = MIBERA.Workflow.Activities.ParameterType.Control;
            parameter2.Value = "";
            parameter3.Name = "chkDelete";
            parameter3.Type = MIBERA.Workflow.Activities.ParameterType.Control;
            parameter3.Value = "";
            parameter4.Name = "wfDropDownList16414Text";
            parameter4.Type = MIBERA.Workflow.Activities.ParameterType.Control;
            parameter4.Value = "";
            parameter5.Name = "wfDropDownList16414Value";
            parameter5.Type = MIBERA.Workflow.Activities.ParameterType.Control;
            parameter5.Value = "";
            parameter6.Name = "ctrlvalueofPRText";
            parameter6.Type = MIBERA.Workflow.Activities.ParameterType.Control;
            parameter6.Value = "";
            parameter7.Name = "ctrlvalueofPRValue";
            parameter7.Type = MIBERA.Workflow.Activities.ParameterType.Control;
            parameter7.Value = "";
            parameterlist1.Add(parameter1);
            parameterlist1.Add(parameter2);
            parameterlist1.Add(parameter3);
            parameterlist1.Add(parameter4);
            parameterlist1.Add(parameter5);
            parameterlist1.Add(parameter6);
            parameterlist1.Add(parameter7);
            this.importPageActivity1.DynamicProperties = parameterlist1;
            this.importPageActivity1.FilePath = "C:\\inetpub\\wwwroot\\Workflow\\Web\\UserForms\\Ztestform.aspx";
            this.importPageActivity1.Name = "importPageActivity1";
            // 
            // MyWorkflow
            // 
            this.Activities.Add(this.importPageActivity1);
            this.Activities.Add(this.initiatorActivity1);
            this.Activities.Add(this.assignDocumentActivity1);
            this.Activities.Add(this.listenActivity1);
            this.Category = MIBERA.Workflow.DocumentBase.Category.All;
            this.Name = "MyWorkflow";
            this.CanModifyActivities = false;

        }
        #endregion Designer generated code
    }
}

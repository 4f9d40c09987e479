/*
 * xUnit tests that drive MyWorkflow end to end. The constructor sets a fixed principal, wires the
 * runtime, exchange and service, and starts a workflow for a document holding two control values.
 * Each test then raises events and checks the document, the completion outputs captured in
 * outputs, and the rows read back from XXX_LOG for this workflow id.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using System.Workflow.Activities;
using System.Workflow.Runtime;
using MIBERA.Workflow.DocumentBase;
using MySqlConnector;
using Xunit;

namespace MIBERA.Tests
{
    public class MyWorkflowTests
    {
        private readonly DocumentService service = new DocumentService();
        private readonly Document document = new Document { { "ctrlvalueofPRValue", "PR-7" }, { "chkDelete", "True" } };
        /// <summary>
        /// Stays null until WorkflowCompleted fires. The reject test reads it, so it expects the
        /// workflow to finish on Reject.
        /// </summary>
        private Dictionary<string, object> outputs;

        /// <summary>
        /// xUnit runs the constructor again for every test, so each test gets its own workflow id,
        /// document and outputs.
        /// </summary>
        public MyWorkflowTests()
        {
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("carol"), null);
            WorkflowRuntime runtime = new WorkflowRuntime();
            ExternalDataExchangeService exchange = new ExternalDataExchangeService();
            runtime.AddService(exchange);
            exchange.AddService(service);
            runtime.WorkflowCompleted += (sender, e) => outputs = e.OutputParameters;
            document.WorkflowId = Guid.NewGuid();
            Dictionary<string, object> arguments = new Dictionary<string, object> { { "WFInstanceID", document.WorkflowId }, { "Document", document } };
            runtime.CreateWorkflow(typeof(MyWorkflow), arguments, document.WorkflowId).Start();
        }

        [Fact]
        public void RejectImportsThePageAndRecordsTheRejectionWithoutTheDatabaseStep()
        {
            service.Assign(document, "dave", "see attached", "pr.pdf");
            service.Reject(document);
            Assert.Equal("PR-7", outputs["ctrlvalueofPRValue"]);
            Assert.Equal("True", outputs["chkDelete"]);
            // A control the document lacks is expected as an empty string.
            Assert.Equal("", outputs["wfTextBoxOnly12999"]);
            Assert.Equal("carol", outputs["Initiator"]);
            Assert.Equal("dave", document.AssignedTo);
            Assert.Equal("Reject", document.Status);
            Assert.Empty(RowsWritten());
        }

        [Fact]
        public void ApproveRunsXxxWithThePageValueAndTheWorkflowId()
        {
            service.Assign(document, "dave", null, null);
            service.Approve(document);
            Assert.Equal("Approve", document.Status);
            // Expects exactly one row for this workflow id, pairing the document's PR-7 with a
            // fixed string.
            Assert.Equal(new[] { ("PR-7", "sdfsdfsdfsdf") }, RowsWritten());
        }

        [Fact]
        public void EventsThatNoActivityWaitsForAreRefused()
        {
            // Before Assign, no activity consumes Approve, so the unconsumed args make delivery
            // throw. Once Reject completes the workflow, the instance is removed, so the later
            // lookup fails and the second Approve throws too, leaving Status at Reject.
            Assert.Throws<EventDeliveryFailedException>(() => service.Approve(document));
            service.Assign(document, "dave", null, null);
            Assert.Equal("dave", document.AssignedTo);
            Assert.Null(document.Status);
            service.Reject(document);
            Assert.Throws<EventDeliveryFailedException>(() => service.Approve(document));
            Assert.Equal("Reject", document.Status);
        }

        private List<(string, string)> RowsWritten()
        {
            List<(string, string)> rows = new List<(string, string)>();
            // Rows are filtered by the workflow id as text, so each test sees only rows written by
            // its own instance. A reachable MySQL server is required.
            using (MySqlConnection connection = new MySqlConnection("Server=mcm;User ID=WFL;Password=<password>;Database=WFL"))
            {
                connection.Open();
                MySqlCommand command = new MySqlCommand("SELECT PR_ID, P_A FROM XXX_LOG WHERE WFL_ID = @id", connection);
                command.Parameters.AddWithValue("@id", document.WorkflowId.ToString());
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add((reader.GetString(0), reader.GetString(1)));
                    }
                }
            }
            return rows;
        }
    }
}

/*
 * Runs one document through MyWorkflow from the command line. args[0] becomes the current
 * principal, args[1] the assignee, args[2] picks approve or reject, and each later CONTROL=VALUE
 * pair fills a document entry. It wires the runtime, exchange and DocumentService, then starts the
 * instance under the document's WorkflowId. Finally it raises Assign, then Approve or Reject, and
 * prints the completion outputs and the final status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Workflow.Activities;
using System.Workflow.Runtime;
using MIBERA.Workflow.DocumentBase;

namespace MIBERA.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Example: "u1 u2 approve PR=7" passes, while "u1 u2 maybe" or an extra "PR7" prints
            // the usage and returns 1.
            if (args.Length < 3 || (args[2] != "approve" && args[2] != "reject") || args.Skip(3).Any(pair => !pair.Contains('=')))
            {
                Console.Error.WriteLine("usage: INITIATOR EMPLOYEE approve|reject [CONTROL=VALUE]...");
                return 1;
            }
            // InitiatorActivity reads the name from Thread.CurrentPrincipal, so args[0] is what it
            // records as Initiator.
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(args[0]), null);
            WorkflowRuntime runtime = new WorkflowRuntime();
            ExternalDataExchangeService exchange = new ExternalDataExchangeService();
            runtime.AddService(exchange);
            DocumentService service = new DocumentService();
            exchange.AddService(service);
            Document document = new Document();
            foreach (string pair in args.Skip(3))
            {
                // The limit of 2 keeps any later '=' in the value: "A=b=c" stores A as "b=c". A
                // repeated key overwrites the earlier one.
                string[] parts = pair.Split('=', 2);
                document[parts[0]] = parts[1];
            }
            document.WorkflowId = Guid.NewGuid();
            // Attached before Start because completion can be raised during the Approve or Reject
            // call.
            runtime.WorkflowCompleted += (sender, e) =>
            {
                foreach (KeyValuePair<string, object> output in e.OutputParameters)
                {
                    Console.WriteLine(output.Key + ": " + output.Value);
                }
            };
            Dictionary<string, object> arguments = new Dictionary<string, object> { { "WFInstanceID", document.WorkflowId }, { "Document", document } };
            runtime.CreateWorkflow(typeof(MyWorkflow), arguments, document.WorkflowId).Start();
            service.Assign(document, args[1], null, null);
            if (args[2] == "approve")
            {
                service.Approve(document);
            }
            else
            {
                service.Reject(document);
            }
            Console.WriteLine("Status: " + document.Status);
            Console.WriteLine("AssignedTo: " + document.AssignedTo);
            return 0;
        }
    }
}

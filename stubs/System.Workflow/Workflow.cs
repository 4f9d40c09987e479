// Stand-in for Windows Workflow Foundation 3 (System.Workflow.*): runs a workflow synchronously on the caller's thread.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Workflow.ComponentModel;
using System.Workflow.Runtime;

namespace System.Workflow.ComponentModel
{
    /// <summary>
    /// This stub has only Executing and Closed. The real ActivityExecutionStatus also has
    /// Initialized, Canceling, Closing, Compensating and Faulting.
    /// </summary>
    public enum ActivityExecutionStatus
    {
        Executing,
        Closed
    }

    public sealed class ActivityExecutionContext
    {
        internal Type InterfaceType { get; set; }
        internal string EventName { get; set; }
        internal EventArgs EventArgs { get; set; }
    }

    public sealed class DependencyProperty
    {
        internal object DefaultValue { get; private set; }

        /// <summary>
        /// Name and ownerType are ignored here, so each call makes a separate property and a
        /// repeated name is accepted. The real Register records both and rejects a name already
        /// registered for that owner type.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType)
        {
            return new DependencyProperty { DefaultValue = propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null };
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        private readonly Dictionary<DependencyProperty, ActivityBind> binds = new Dictionary<DependencyProperty, ActivityBind>();

        internal Activity Owner { get; set; }

        public object GetValue(DependencyProperty dependencyProperty)
        {
            if (binds.TryGetValue(dependencyProperty, out ActivityBind bind))
            {
                return bind.GetRuntimeValue(Owner ?? (Activity)this);
            }
            return values.TryGetValue(dependencyProperty, out object value) ? value : dependencyProperty.DefaultValue;
        }

        public void SetValue(DependencyProperty dependencyProperty, object value)
        {
            values[dependencyProperty] = value;
        }

        public void SetBinding(DependencyProperty dependencyProperty, ActivityBind bind)
        {
            binds[dependencyProperty] = bind;
        }
    }

    public class Activity : DependencyObject
    {
        public string Name { get; set; }
        public CompositeActivity Parent { get; internal set; }

        protected internal virtual ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            return ActivityExecutionStatus.Closed;
        }
    }

    public sealed class ActivityCollection : Collection<Activity>
    {
        private readonly CompositeActivity owner;

        internal ActivityCollection(CompositeActivity owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Activity item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
        }
    }

    public class CompositeActivity : Activity
    {
        private int current;

        public CompositeActivity()
        {
            Activities = new ActivityCollection(this);
        }

        public ActivityCollection Activities { get; }
        protected internal bool CanModifyActivities { get; set; }

        protected internal override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            for (; current < Activities.Count; current++)
            {
                if (Activities[current].Execute(executionContext) == ActivityExecutionStatus.Executing)
                {
                    return ActivityExecutionStatus.Executing;
                }
            }
            return ActivityExecutionStatus.Closed;
        }
    }

    public sealed class ActivityBind
    {
        public string Name { get; set; }
        public string Path { get; set; }

        public object GetRuntimeValue(Activity activity)
        {
            while (activity.Parent != null)
            {
                activity = activity.Parent;
            }
            object value = Find(activity);
            foreach (string property in Path.Split('.'))
            {
                value = value?.GetType().GetProperty(property).GetValue(value);
            }
            return value;
        }

        private Activity Find(Activity activity)
        {
            if (activity.Name == Name)
            {
                return activity;
            }
            return (activity as CompositeActivity)?.Activities.Select(Find).FirstOrDefault(found => found != null);
        }
    }

    public sealed class WorkflowParameterBinding : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(WorkflowParameterBinding));

        public string ParameterName { get; set; }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }

    public sealed class WorkflowParameterBindingCollection : Collection<WorkflowParameterBinding>
    {
        private readonly Activity ownerActivity;

        public WorkflowParameterBindingCollection(Activity ownerActivity)
        {
            this.ownerActivity = ownerActivity;
        }

        protected override void InsertItem(int index, WorkflowParameterBinding item)
        {
            item.Owner = ownerActivity;
            base.InsertItem(index, item);
        }
    }
}

namespace System.Workflow.ComponentModel.Compiler
{
    internal sealed class NamespaceMarker
    {
    }
}

namespace System.Workflow.ComponentModel.Serialization
{
    internal sealed class NamespaceMarker
    {
    }
}

namespace System.Workflow.Activities
{
    public class SequentialWorkflowActivity : CompositeActivity
    {
    }

    public sealed class EventDrivenActivity : CompositeActivity
    {
    }

    public sealed class ListenActivity : CompositeActivity
    {
        private Activity chosen;

        protected internal override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            if (chosen != null)
            {
                return chosen.Execute(executionContext);
            }
            foreach (Activity branch in Activities)
            {
                EventArgs pending = executionContext.EventArgs;
                ActivityExecutionStatus status = branch.Execute(executionContext);
                if (pending != null && executionContext.EventArgs == null)
                {
                    chosen = branch;
                    return status;
                }
            }
            return ActivityExecutionStatus.Executing;
        }
    }

    public class HandleExternalEventActivity : Activity
    {
        public Type InterfaceType { get; set; }
        public string EventName { get; set; }

        protected internal override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            if (executionContext.EventArgs == null || executionContext.InterfaceType != InterfaceType || executionContext.EventName != EventName)
            {
                return ActivityExecutionStatus.Executing;
            }
            EventArgs e = executionContext.EventArgs;
            executionContext.EventArgs = null;
            OnInvoked(e);
            return ActivityExecutionStatus.Closed;
        }

        protected virtual void OnInvoked(EventArgs e)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class ExternalDataExchangeAttribute : Attribute
    {
    }

    [Serializable]
    public class ExternalDataEventArgs : EventArgs
    {
        public ExternalDataEventArgs(Guid instanceId)
        {
            InstanceId = instanceId;
        }

        public Guid InstanceId { get; }
    }

    public class EventDeliveryFailedException : Exception
    {
        public EventDeliveryFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class ExternalDataExchangeService
    {
        internal WorkflowRuntime Runtime { get; set; }

        public void AddService(object service)
        {
            foreach (Type interfaceType in service.GetType().GetInterfaces().Where(type => type.IsDefined(typeof(ExternalDataExchangeAttribute))))
            {
                foreach (EventInfo eventInfo in interfaceType.GetEvents())
                {
                    EventHandler<ExternalDataEventArgs> handler = (sender, e) => Deliver(interfaceType, eventInfo.Name, e);
                    eventInfo.AddEventHandler(service, Delegate.CreateDelegate(eventInfo.EventHandlerType, handler.Target, handler.Method));
                }
            }
        }

        private void Deliver(Type interfaceType, string eventName, ExternalDataEventArgs e)
        {
            if (!e.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                throw new EventDeliveryFailedException("The arguments of event " + eventName + " are not serializable.", null);
            }
            WorkflowInstance instance;
            try
            {
                instance = Runtime.GetWorkflow(e.InstanceId);
            }
            catch (InvalidOperationException exception)
            {
                throw new EventDeliveryFailedException("Event " + eventName + " could not be delivered.", exception);
            }
            ActivityExecutionContext context = new ActivityExecutionContext { InterfaceType = interfaceType, EventName = eventName, EventArgs = e };
            instance.Run(context);
            if (context.EventArgs != null)
            {
                throw new EventDeliveryFailedException("No activity of workflow " + e.InstanceId + " waits for " + eventName + ".", null);
            }
        }
    }
}

namespace System.Workflow.Runtime
{
    public class WorkflowCompletedEventArgs : EventArgs
    {
        internal WorkflowCompletedEventArgs(Dictionary<string, object> outputParameters)
        {
            OutputParameters = outputParameters;
        }

        public Dictionary<string, object> OutputParameters { get; }
    }

    public sealed class WorkflowInstance
    {
        private readonly WorkflowRuntime runtime;
        private readonly Activity root;

        internal WorkflowInstance(WorkflowRuntime runtime, Activity root, Guid instanceId)
        {
            this.runtime = runtime;
            this.root = root;
            InstanceId = instanceId;
        }

        public Guid InstanceId { get; }

        public void Start()
        {
            Run(new ActivityExecutionContext());
        }

        internal void Run(ActivityExecutionContext context)
        {
            if (root.Execute(context) == ActivityExecutionStatus.Closed)
            {
                runtime.Complete(this, root);
            }
        }
    }

    public class WorkflowRuntime
    {
        private readonly Dictionary<Guid, WorkflowInstance> instances = new Dictionary<Guid, WorkflowInstance>();

        public event EventHandler<WorkflowCompletedEventArgs> WorkflowCompleted;

        /// <summary>
        /// Only an ExternalDataExchangeService is acted on, by linking it to this runtime; any
        /// other service, and null, is silently dropped. The real runtime keeps each added service
        /// for GetService and throws on null.
        /// </summary>
        public void AddService(object service)
        {
            if (service is System.Workflow.Activities.ExternalDataExchangeService exchange)
            {
                exchange.Runtime = this;
            }
        }

        public WorkflowInstance CreateWorkflow(Type workflowType, Dictionary<string, object> namedArgumentValues, Guid instanceId)
        {
            Activity root = (Activity)Activator.CreateInstance(workflowType);
            foreach (KeyValuePair<string, object> argument in namedArgumentValues)
            {
                workflowType.GetProperty(argument.Key).SetValue(root, argument.Value);
            }
            return instances[instanceId] = new WorkflowInstance(this, root, instanceId);
        }

        public WorkflowInstance GetWorkflow(Guid instanceId)
        {
            if (!instances.TryGetValue(instanceId, out WorkflowInstance instance))
            {
                throw new InvalidOperationException("Workflow " + instanceId + " is not running.");
            }
            return instance;
        }

        internal void Complete(WorkflowInstance instance, Activity root)
        {
            instances.Remove(instance.InstanceId);
            PropertyInfo[] properties = root.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            WorkflowCompleted?.Invoke(this, new WorkflowCompletedEventArgs(properties.ToDictionary(property => property.Name, property => property.GetValue(root))));
        }
    }
}

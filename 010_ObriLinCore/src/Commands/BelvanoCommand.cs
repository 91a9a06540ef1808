/*
 * Provides the base for commands on the node tree. A subclass turns raw parameters into a call of
 * its own work, and DoExecute schedules that work on a TaskScheduler as a Task<Task>: the outer
 * task is the scheduling and the inner task is the work. When the RamphastosExecutionContextInfo
 * returned by GetExecutionContextData holds an ExecutionContext, the work runs inside a copy of
 * it. The context is then captured again once the work ends, so principal and culture changes
 * carry over to the next command. The class also stores the node values set through the node
 * interface and exposes them read-only.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObriLin.Core.Logging;
using ObriLin.Core.Node;
using ObriLin.Core.Serialization;
using ObriLin.Core.Threading;
using ObriLin.Core.Utils;
using INodeObject = ObriLin.Core.Node.NodeObject.INodeObject;

namespace ObriLin.Core.Commands
{
    public abstract class RamphastosCommand : IRamphastosType, IRamphastosCommand, INodeObject, ObriLin.Core.Node.INodeObject
    {
        protected RamphastosCommand()
        {

        }

        /// <summary>
        /// The outer task ends once the work has been started; the inner task is the command's own
        /// work, so callers unwrap it to wait for the result.
        /// </summary>
        internal abstract Task<Task> Execute(object parameters, IRamphastosParser parser);
        internal abstract Task<Task> Execute(object parameters, IRamphastosParser parser, CancellationToken cancellationToken, TaskScheduler taskScheduler);

        /// <summary>
        /// Node state is written only through the explicit interface setter; the public property
        /// below just reads it and is kept out of JSON.
        /// </summary>
        int INodeObject.NodesToRootCount { get; set; }
        [JsonIgnore]
        public int NodesToRootCount { get { return ((INodeObject)this).NodesToRootCount; } }

        bool INodeObject.IsRootNode { get; set; }
        [JsonIgnore]
        public bool IsRootNode { get { return ((INodeObject)this).IsRootNode; } }

        INodeObject INodeObject.ClosestToRootParent { get; set; }
        [JsonIgnore]
        public ObriLin.Core.Node.INodeObject ClosestToRootParent { get { return ((INodeObject)this).ClosestToRootParent; } }

        /// <summary>
        /// Of the node values, only the path is written to JSON, marked client-only.
        /// </summary>
        string INodeObject.RamphastosPath { get; set; }
        [JsonProperty]
        [RamphastosSerializeClientOnly]
        public string RamphastosPath => ((INodeObject)this).RamphastosPath;

        INodeObject INodeObject.Root { get; set; }

        public void BroadcastEvent(string eventName, EventArgs eventArgs)
        {
            ((INodeObject)this).BroadcastEvent(eventName, eventArgs);
        }

        public void OnEvent(string eventName, EventArgs eventArgs)
        {

        }

        [JsonIgnore]
        public ObriLin.Core.Node.INodeObject Root => ((INodeObject)this).Root;

        [JsonIgnore]
        public RamphastosLockObject ChildNodesLockObject => childNodesLockObject;

        /// <summary>
        /// The collections are reachable only through the node interface; the lock objects beside
        /// them are exposed to callers, and this class never takes them itself.
        /// </summary>
        Dictionary<string, INodeObject> INodeObject.ChildNodes => childNodes;

        [JsonIgnore]
        public RamphastosLockObject ParentNodesLockObject => parentNodesLockObject;

        List<INodeObject> INodeObject.ParentNodes => parentNodes;

        public string RamphastosType => "BelvanoCommand";

        /// <summary>
        /// Converts one named value of a JSON object, so ReadProperty&lt;int&gt;(obj, "id") on
        /// {"id":5} gives 5.
        /// </summary>
        public static T ReadProperty<T>(object complexObject, string propertyName)
        {
            return (complexObject as JObject).GetValue(propertyName).Value<T>();
        }

        protected Task<Task> DoExecute(Func<Task> action, CancellationToken cancellationToken, TaskScheduler taskScheduler)
        {
            // The info is read on the calling thread before scheduling, and the lambda closes over
            // that value.
            RamphastosExecutionContextInfo executionContextInfo = RamphastosExecutionContext.GetExecutionContextData();
            return Task.Factory.StartNew(() =>
                {
                    // Without a stored ExecutionContext the work runs in whatever context the
                    // scheduler gives it, and nothing is captured afterwards.
                    if (executionContextInfo != null && executionContextInfo.ExecutionContext != null)
                    {
                        return ExecuteWithExecutionContextCapturing(action, cancellationToken, taskScheduler, executionContextInfo);
                    }
                    else
                    {
                        return action();
                    }
                }, cancellationToken, TaskCreationOptions.None, taskScheduler);
        }

        private Task ExecuteWithExecutionContextCapturing(Func<Task> action, CancellationToken cancellationToken, TaskScheduler taskScheduler,
            RamphastosExecutionContextInfo executionContextInfo)
        {
            Task result = null;

            try
            {
                ExecutionContext.Run(executionContextInfo.ExecutionContext.CreateCopy(), _ =>
                {
                    RamphastosExecutionContext.ApplyCultureFromCultureFactoryIfApplicable();
                    result = action();
                    // A task that finished synchronously already left its principal and culture on
                    // this thread, so they are captured at once; otherwise capture waits for
                    // completion.
                    if (result.Status != TaskStatus.RanToCompletion)
                    {
                        // Flow is suppressed so the continuation registered next is not handed the
                        // context current at this moment.
                        var asyncFlowControl = ExecutionContext.SuppressFlow();
                        // The task can finish between the first check and the suppression; then no
                        // continuation is registered, only a warning is logged, and nothing is
                        // captured for this run.
                        if (result.Status != TaskStatus.RanToCompletion)
                        {
                            // The continuation runs on taskScheduler after the work and captures
                            // the context current there; a cancelled token skips it.
                            result.ContinueWith(t => TakeContext(executionContextInfo), cancellationToken, TaskContinuationOptions.None, taskScheduler);
                        }
                        else
                        {
                            logger.Warn("Could not capture Thread Principal due to fact that task was completed before we could suppress the execution context flow.");
                        }

                        // Flow is restored before leaving Run, on the same thread that suppressed
                        // it.
                        asyncFlowControl.Undo();
                    }
                    else
                    {
                        TakeContext(executionContextInfo);
                    }
                }, null);
            }
            catch (Exception e)
            {
                // Failures are reported to health, logged and rethrown wrapped, with the original
                // as inner exception.
                ObriLin.Core.Health.HealthStatusReport.ReportException(e);
                var ex = "Error while trying to execute command and capturing execution context.";
                logger.Error(ex, e);
                throw new Exception(ex, e);
            }

            return result;
        }

        /// <summary>
        /// Writes the current context, principal, culture and UI culture into the shared info for
        /// the next command.
        /// </summary>
        private void TakeContext(RamphastosExecutionContextInfo executionContextInfo)
        {
            executionContextInfo.ExecutionContext = ExecutionContext.Capture();
            executionContextInfo.UpdateThreadInformation(Thread.CurrentPrincipal, Thread.CurrentThread.CurrentCulture, Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Uses the factory's default scheduler with no token and skips the context round trip.
        /// </summary>
        protected Task<Task> DoExecute(Func<Task> action)
        {
            return Task.Factory.StartNew(action);
        }

        private readonly Dictionary<string, INodeObject> childNodes = new Dictionary<string, INodeObject>();
        private readonly RamphastosLockObject childNodesLockObject = new RamphastosLockObject();

        private readonly RamphastosLockObject parentNodesLockObject = new RamphastosLockObject();
        private readonly List<INodeObject> parentNodes = new List<INodeObject>();

        private static IRamphastosLogger logger = RamphastosLogging.GetLogger<RamphastosCommand>();
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RamphastosCommandAttribute : Attribute, IRamphastosAttribute
    {
        public RamphastosCommandAttribute()
        {
            
        }
    }
}

/*
 * Turns dynamic method calls on a view model into JavaScript commands sent through its Controller.
 * Each call returns a Task that runs on the thread pool. While the view model has no Controller,
 * the call is queued instead, and ExecuteQueue, which needs a Controller to be set, replays the
 * queue in call order and then empties it. Reading members fails, and setting them throws.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;

namespace ObriLin.Core.JavaScriptDynamic
{
    /// <summary>
    /// This class is used for JavaScriptViewModel really-calls.
    /// </summary>
    internal class JavaScriptVmFuncExecutor : DynamicObject
    {
        private readonly RamphastosViewModel viewModel;
        private readonly object executionCacheLockObj = new object();
        private readonly List<ExecutionCacheObject> executionCache = new List<ExecutionCacheObject>();
            
        internal JavaScriptVmFuncExecutor(RamphastosViewModel viewModel)
        {
            this.viewModel = viewModel;
        }
        
        /// <summary>
        /// Returning false makes a dynamic member read fail with the runtime binder's error rather
        /// than yield null.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;
            return false;
        }
        
        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            // The result is the Task from Invoke, so the caller can await the send. The name is
            // passed exactly as written at the call site.
            result = Invoke(binder.Name, args);
            return true;
        }
        
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            throw new InvalidOperationException("This operation is not allows!");
        }

        private Task Invoke(string name, object[] args)
        {
            // The Controller is checked inside the task, so the choice between queuing and sending
            // is made when the task runs, not at call time.
            return Task.Run(() =>
            {
                if (viewModel.Controller == null)
                {
                    lock (executionCacheLockObj)
                    {
                        executionCache.Add(new ExecutionCacheObject(name, args));
                    }
                }
                else
                {
                    viewModel.Controller.ExecuteJavaScriptCommand(viewModel.RamphastosPath, name, args);
                }
            });
        }

        internal void ExecuteQueue()
        {
            lock (executionCacheLockObj)
            {
                // Replays the calls under the same lock that queuing takes, so any call queued
                // during the replay waits and isn't lost by the Clear.
                foreach (var cacheObject in executionCache)
                {
                    viewModel.Controller.ExecuteJavaScriptCommand(viewModel.RamphastosPath, cacheObject.Name, cacheObject.Args);
                }

                executionCache.Clear();
            }
        }

        private class ExecutionCacheObject
        {
            internal readonly string Name;

            internal readonly object[] Args;

            internal ExecutionCacheObject(string name, object[] args)
            {
                Name = name;
                Args = args;
            }
        }
    }
}

/*
 * Clears the current thread's SynchronizationContext for a scope. Enter saves the old context and
 * returns an Execution that restores it when disposed, so awaits inside the scope do not post back
 * to the saved context.
 */
using System;
using System.Threading;

namespace ObriLin.Core.Threading
{
    public static class NoSynchronizationContextScope
    {
        public static Execution Enter()
        {
            var oldContext = SynchronizationContext.Current;

            // With no context, continuations in the scope run on thread pool threads instead of
            // being posted to the captured context.
            SynchronizationContext.SetSynchronizationContext(
                                                                    null);
            return new Execution(oldContext);
        }

        public readonly struct Execution : IDisposable
        {
            private readonly SynchronizationContext synchronizationContext;

            public Execution(SynchronizationContext synchronizationContext)
            {
                this.synchronizationContext = synchronizationContext;
            }

            public void Dispose()
            {
                SynchronizationContext.SetSynchronizationContext(
                                                                    synchronizationContext);
            }
        }
    }
}

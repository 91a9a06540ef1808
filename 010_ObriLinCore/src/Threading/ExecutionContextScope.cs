/*
 * Temporarily installs a given SynchronizationContext on the current thread. Enter saves the
 * current context and returns an Execution whose Dispose restores it, so the pair is meant to wrap
 * a block in a using statement.
 */
using System;
using System.Threading;

namespace ObriLin.Core.Threading
{
    public class ExecutionContextScope
    {
        public static Execution Enter(SynchronizationContext synchronizationContext)
        {
            var oldContext = SynchronizationContext.Current;

            SynchronizationContext.SetSynchronizationContext(
                                                                    synchronizationContext);

            // The returned struct holds the previous context, which may be null, so that disposing
            // it puts exactly that context back.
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

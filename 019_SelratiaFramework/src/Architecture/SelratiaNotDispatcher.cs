/*
 * Dispatcher used when no UI dispatcher exists. Invoke runs the callback on the caller's thread,
 * and BeginInvoke runs it on the thread pool, where any exception ends up in the returned task.
 */
using System;
using System.Threading.Tasks;

namespace Selratia.Framework.Architecture
{
    public class SelratiaNotDispatcher : IDispatcher
    {
        public void Invoke(Action callback)
        {
            Check.ArgumentNullCheck(callback, nameof(callback));

            callback();
        }

        public async Task BeginInvoke(Action callback)
        {
            Check.ArgumentNullCheck(callback, nameof(callback));

            await Task.Run(callback.Invoke).ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}

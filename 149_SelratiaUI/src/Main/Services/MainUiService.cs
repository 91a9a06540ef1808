/*
 * Runs a continuation action once a closable object allows closing, returning true when it ran the
 * action directly. A null object never blocks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Main.Services
{
    public class MainUiService : IMainUiService
    {
        public async Task<bool> TryCloseAsync(IClosableAware closableAware, Func<Task> actionToBeContinued, CancellationToken ct)
        {
            if (closableAware is null)
            {
                await actionToBeContinued.Invoke().ConfigureAwait(false);
                return true;
            }

            if (!closableAware.CanClose())
            {
                // The action is handed over to the object rather than invoked here, so false means
                // this method did not run it.
                await closableAware.TryCloseWithActionAsync(actionToBeContinued, ct);
                return false;
            }

            await actionToBeContinued.Invoke().ConfigureAwait(false);
            return true;
        }
    }
}

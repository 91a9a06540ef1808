/*
 * Wraps a CancellationTokenSource so it can be cancelled, disposed and replaced by a fresh one,
 * and repeated Cancel or Dispose calls do nothing. Dispose cancels first, so code waiting on the
 * old token sees cancellation before the source goes away.
 */
using System;
using System.Threading;

namespace Selratia.Framework.Architecture
{
    public class SelratiaCancellationTokenSource : IDisposable
    {
        public CancellationTokenSource CancellationTokenSource { get; private set; } = new();
        public CancellationToken Token => CancellationTokenSource!.Token;
        public bool IsDisposed { get; private set; }

        public void RecreateToken()
        {
            // Disposing first cancels the old token, so work bound to it stops before the new
            // source takes its place.
            Dispose();
            CancellationTokenSource = new();
            IsDisposed = false;
        }

        public void Cancel()
        {
            if (IsDisposed)
            {
                return;
            }

            if (!CancellationTokenSource!.IsCancellationRequested)
            {
                CancellationTokenSource.Cancel();
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            // Cancel must run before IsDisposed is set, because Cancel returns at once on a
            // disposed instance.
            Cancel();
            CancellationTokenSource?.Dispose();
            IsDisposed = true;
        }
    }
}

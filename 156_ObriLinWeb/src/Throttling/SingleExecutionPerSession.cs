using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using ObriLin.Web.Session;

namespace ObriLin.Web.Throttling
{
    /// <summary>
    /// This implementation allows only one concurrent-command per RamphastosHub. OperationState does not care about SessionState, but 
    /// simply reports RamphastosHub-command height. The aspect to ensure sequential handling of client commands, even if the client
    /// is very fast, needs to be considered.
    /// </summary>
    public class SingleExecutionPerSession : IDisposable
    {
        private bool receivedSemaphoreLock;

        private IRamphastosSessionLockObject sessionLockObject;

        public SingleExecutionPerSession(IRamphastosSessionLockObject sessionLockObject)
        {
            this.sessionLockObject = sessionLockObject;
        }

        public SingleExecutionPerSession(string sessionId)
        {
            sessionLockObject = SessionCache.SessionConnectionManager.GetLockObject(sessionId, true);
        }

        public async Task<bool> CanExecute()
        {
            try
            {
                // Waits for up to SingleSessionExecutionSemaphoreLimit. Both a timeout and a
                // cancellation return false, and only a successful wait sets the flag that Dispose
                // releases.
                receivedSemaphoreLock = await sessionLockObject.SingleExecutionSemaphoreSlim.WaitAsync(RamphastosWebConfig.SingleSessionExecutionSemaphoreLimit, sessionLockObject.CancellationToken);
            }
            catch (OperationCanceledException)
            {
                return false;
            }

            return receivedSemaphoreLock;
        }

        public void Dispose()
        {
            // Without this check, a failed wait would release a lock this instance does not hold,
            // and a second release would throw because the semaphore's maximum is 1.
            if (receivedSemaphoreLock)
            {
                sessionLockObject.SingleExecutionSemaphoreSlim.Release();
            }
        }
    }
}

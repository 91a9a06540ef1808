using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using ObriLin.Core;
using ObriLin.Core.Logging;
using ObriLin.Web.SessionExecution;
using ObriLin.Web.Session;

namespace ObriLin.Web.Throttling
{
    /// <summary>
    /// Instances of OperationEncapsulation shall be retrieved, whenever a specific operation shall be executed. The lock is released, when the
    /// OperationEncapsulation is disposed. It is recommended to use the using-construct.
    /// </summary>
    public class OperationEncapsulation : IDisposable
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<OperationEncapsulation>();

        private readonly Operator op;

        private readonly ISessionExecutionContext hub;

        private readonly OperationEnum operationEnum;

        private bool receivedSemaphoreLock;

        private bool increasedWaitCount;

        private SemaphoreSlim semaphoreSlim;

        /// <summary>
        /// Detail specification of the operation to be executed. May be used in case the operation is cancelled.
        /// </summary>
        private string operationDetailsHint;

        private IRamphastosSessionLockObject sessionLockObject;

        private readonly string sessionId;

        /// <summary>
        /// OperationEncapsulation provides a CancellationToken. The CancellationToken is automatically bound to the current Session. It is recommended to call the
        /// corresponding actions asynchronously and pass the token, i.e. where possible using the CancelableTask set of functions.
        /// </summary>
        public CancellationToken CancellationToken
        {
            get { return sessionLockObject.CancellationToken; }
        }

        /// <summary>
        /// Constructor, establishes locking between operations of the same SessionId.
        /// </summary>
        internal OperationEncapsulation(ISessionExecutionContext hub, Operator op, OperationEnum operationEnum, string sessionId, string operationDetailsHint)
        {
            this.op = op;
            this.hub = hub;
            this.operationEnum = operationEnum;
            this.sessionLockObject = SessionCache.SessionConnectionManager.GetLockObject(sessionId, true);
            this.sessionId = sessionId;
            this.operationDetailsHint = operationDetailsHint;

            sessionLockObject.OperationIntended += HandleOperationIntended;
        }

        /// <summary>
        /// Constructor, establishes locking between operations of the same SessionId.
        /// </summary>
        internal OperationEncapsulation(ISessionExecutionContext hub, Operator op, OperationEnum operationEnum, string sessionId, string operationDetailsHint, IRamphastosSessionLockObject sessionLockObject)
        {
            this.op = op;
            this.hub = hub;
            this.operationEnum = operationEnum;
            this.sessionLockObject = sessionLockObject;
            this.sessionId = sessionId;
            this.operationDetailsHint = operationDetailsHint;

            sessionLockObject.OperationIntended += HandleOperationIntended;
        }

        /// <summary>
        /// In general this method must be called as close as possible to the top level invocation of usually public methods
        /// that are accessed to perform any action on the current RamphastosHub.
        /// 
        /// ThrottleIfRequiredAsync set up SessionLocks to avoid executing more than one action on the
        /// same session. The method returns true, if the action may be executed. It returns false, if the current state of the server
        /// does not allow the command to be executed. If the session is terminated, the command is also terminated.
        /// </summary>
        /// <returns>True, if the command may be executed, false otherwise</returns>
        public async Task<bool> ThrottleIfRequiredAsync()
        {
            // In state A no semaphore is taken and receivedSemaphoreLock stays false, so Dispose
            // releases nothing and leaves the wait count, which was never incremented
            // here.
            if (op.CurrentState == OperationState.A)
            {
                return true;
            }

            // This relies on the enum order: every state after A is throttled. A state ordered
            // before A reaches the exception below.
            if (op.CurrentState >= OperationState.B)
            {
                // The count is raised before the limit check, so this request counts itself. With
                // a limit of 10, the tenth concurrent request ends the session.
                sessionLockObject.IncreaseWaitCount();
                increasedWaitCount = true;

                if (sessionLockObject.WaitCount >= RamphastosWebConfig.OperationSettings.GetMaxWait(op.CurrentState, operationEnum))
                {
                    // Ending the session does not return early. The request still goes on to wait
                    // for the semaphore below.
                    await StopSession(TerminationReason.TooManyWaitingOperations);
                }

                receivedSemaphoreLock = false;

                // The semaphore is chosen per state and operation kind, so a state change while
                // waiting leaves this instance holding the old state's semaphore, which is the one
                // Dispose releases.
                semaphoreSlim = sessionLockObject.GetSemaphoreSlim(op.CurrentState, operationEnum);

                try
                {
                    // The wait is bounded by TimeToStartLimit (1000 ms by default) and by the
                    // session token, so a superseding operation or a cancellation ends the wait
                    // early.
                    bool result = await semaphoreSlim.WaitAsync(RamphastosWebConfig.OperationSettings.TimeToStartLimit, sessionLockObject.CancellationToken).ConfigureAwait(false);

                    receivedSemaphoreLock = result;
                }
                catch (OperationCanceledException)
                {
                    // Current operation (execute command/apply diff or apply partial diff) cancelled by user. Stop waiting and terminate
                    await StopSession(TerminationReason.OperationCanceledWhileWaitingForSemaphore);
                }
                finally
                {
                    // This also runs after a cancellation, so a cancelled wait calls StopSession
                    // twice, once with each reason.
                    if (!receivedSemaphoreLock)
                    {
                        await StopSession(TerminationReason.CouldNotAcquireSemaphoreWithinTimespan);
                    }
                }

                return receivedSemaphoreLock;
            }

            // Only reached by a state ordered before B other than A.
            throw new InvalidOperationException($"Unsupported operation state '{op.CurrentState}'.");
        }

        /// <summary>
        /// The logged text says state B or higher whatever the reason, because this method is only
        /// called from the throttled path.
        /// </summary>
        private async Task StopSession(TerminationReason terminationReason)
        {
            Logger.Warn($"OperationEnum State: B or higher. Too many operations for session '{sessionId}'. Session will be terminated. " +
                $"OperationEnum: '{Operation.ToName(operationEnum)}' Hint: '{operationDetailsHint}'. Reason: {ReasonToString(terminationReason)}");

            await hub.TerminateSession(sessionId, "Session terminated. Session cannot be continued under current server condition", "Server is not currently available");
        }

        private string ReasonToString(TerminationReason terminationReason)
        {
            switch (terminationReason)
            {
                case TerminationReason.TooManyWaitingOperations:
                    return "Too many operations pending.";
                case TerminationReason.CouldNotAcquireSemaphoreWithinTimespan:
                    return "Could not obtain semaphore in given time-frame.";
                case TerminationReason.OperationCanceledWhileWaitingForSemaphore:
                    return "Operation cancelled while waiting for semaphore";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Only Default operations with the same hint cancel each other. The cancellation hits the
        /// whole session token, so every operation waiting on this lock object sees it.
        /// </summary>
        private void HandleOperationIntended(object sender, OperationIntendedEventArgs operationIntendedEventArgs)
        {
            if (operationIntendedEventArgs.Operation == operationEnum && operationEnum == OperationEnum.Default && operationIntendedEventArgs.OperationHint == operationDetailsHint)
            {
                sessionLockObject.CancelOperationIfPermitted();
            }
        }

        /// <summary>
        /// Releases the no more required locks on the SessionId-lockObject. 
        /// </summary>
        public void Dispose()
        {
            // Release happens only if the wait succeeded. Releasing without a successful wait
            // would push the semaphore count past its maximum and throw SemaphoreFullException.
            if (receivedSemaphoreLock && semaphoreSlim != null)
            {
                semaphoreSlim.Release();
            }

            // The decrement only runs for encapsulations that incremented the count, so those in
            // state A leave it untouched.
            if (increasedWaitCount)
            {
                sessionLockObject.DecreaseWaitCount();
            }
            // The handler is unsubscribed so the lock object does not keep this instance alive or
            // cancel on its behalf after it has finished.
            sessionLockObject.OperationIntended -= HandleOperationIntended;
        }
    }
}

/*
 * Holds the throttling state of one session: a lazily filled grid of semaphores indexed by
 * operation state and operation kind, a single-slot semaphore that serializes commands, a
 * replaceable cancellation source, a count of waiting requests and an event through which
 * operations announce themselves. OperationEncapsulation raises the wait count, takes a semaphore
 * from GetSemaphoreSlim and waits on it with CancellationToken, while SingleExecutionPerSession
 * waits on the single-slot semaphore. CancelOperationIfPermitted cancels and drops the current
 * source, so only waits that already hold its token see the cancellation and later reads get a
 * fresh token.
 */
using System;
using System.Threading;

namespace ObriLin.Web.Throttling
{
    public abstract class RamphastosSessionLockObject : IRamphastosSessionLockObject
    {
        /// <summary>
        /// The dimensions are the value counts of the two enums and indexing casts each enum to
        /// int, so this relies on the values running from 0 upward; every slot stays null until
        /// first requested.
        /// </summary>
        private readonly SemaphoreSlim[,] operationSemaphores = new SemaphoreSlim[Enum.GetValues(typeof(OperationState)).Length, Enum.GetValues(typeof(OperationEnum)).Length];

        #region SingleCommandPerSession

        // Only one command can be executed per session. Using this object, the Disconnect 
        // command can avoid being delayed by a command
        private readonly SemaphoreSlim singleExecutionSemaphore = new SemaphoreSlim(1, 1);

        public SemaphoreSlim SingleExecutionSemaphoreSlim => singleExecutionSemaphore;

        #endregion

        private readonly object semaphoreCreationObject = new object();

        /// <summary>
        /// Creation happens under a lock so concurrent callers for the same pair share one
        /// semaphore. The initial count is the configured parallel limit and the maximum is at
        /// least 1; for example a limit of 3 gives three free slots, while a limit of 0 gives no
        /// free slot and a maximum of 1, so every wait runs into its timeout. The limit is read
        /// only once per pair, so later setting changes do not reach an existing semaphore.
        /// </summary>
        public SemaphoreSlim GetSemaphoreSlim(OperationState operationState, OperationEnum operationEnum)
        {
            lock (semaphoreCreationObject)
            {
                if (operationSemaphores[(int)operationState, (int)operationEnum] == null)
                {
                    int maxConcurrency = RamphastosWebConfig.OperationSettings.GetMaxParallel(operationState, operationEnum);
                    operationSemaphores[(int)operationState, (int)operationEnum] = new SemaphoreSlim(maxConcurrency, Math.Max(maxConcurrency, 1));
                }

                return operationSemaphores[(int)operationState, (int)operationEnum];
            }
        }

        /// <summary>
        /// Managed Thread-Id of some thread that has been locked on this LockObject (not necessarily the owner!)
        /// </summary>
        private int potentialLockOwnerManagedThreadId;

        /// <summary>
        /// Each call overwrites the value, so it holds the thread that called last, not necessarily
        /// the one holding a lock.
        /// </summary>
        internal void SetLockOwner()
        {
            potentialLockOwnerManagedThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        internal int PotentialLockOwner => potentialLockOwnerManagedThreadId;

        #region Cancellation Support

        private readonly object tokenSourceLock = new();

        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Created on first read under tokenSourceLock, and recreated the same way after
        /// CancelOperationIfPermitted has set the field to null.
        /// </summary>
        private CancellationTokenSource CancellationTokenSource
        {
            get
            {
                lock (tokenSourceLock)
                {
                    if (cancellationTokenSource == null)
                        cancellationTokenSource = new CancellationTokenSource();

                    return cancellationTokenSource;
                }
            }
        }

        public CancellationToken CancellationToken => CancellationTokenSource.Token;

        /// <summary>
        /// Does nothing when the settings forbid cancellation. Otherwise, pending WaitAsync calls
        /// that received the current token end with OperationCanceledException, and dropping the
        /// source makes the next CancellationToken read start from an uncancelled one.
        /// </summary>
        public void CancelOperationIfPermitted()
        {
            if (RamphastosWebConfig.OperationSettings.AllowExecutionCancellation)
            {
                lock (tokenSourceLock)
                {
                    if (cancellationTokenSource != null)
                    {
                        cancellationTokenSource.Cancel();
                        cancellationTokenSource.Dispose();
                        cancellationTokenSource = null;
                    }
                }
            }
        }

        #endregion

        #region Counter number of requests for operations

        private int waitCount = 0;

        /// <summary>
        /// OperationEncapsulation increments this before waiting, compares it with GetMaxWait and
        /// decrements it in Dispose.
        /// </summary>
        public void IncreaseWaitCount()
        {
            waitCount++;
        }

        public void DecreaseWaitCount()
        {
            waitCount--;
        }

        public int WaitCount => waitCount;

        #endregion

        #region Operations overtaking other operations

        public event OperationIntendedEventHandler OperationIntended;

        /// <summary>
        /// Handlers run synchronously on the calling thread; each OperationEncapsulation subscribes
        /// in its constructor and unsubscribes in Dispose, and with no subscribers the call does
        /// nothing.
        /// </summary>
        public void RaiseOperationIntended(OperationIntendedEventArgs operationIntendedEventArgs)
        {
            if (this.OperationIntended != null)
            {
                this.OperationIntended(this, operationIntendedEventArgs);
            }
        }

        #endregion
    }
}

/*
 * Per-session lock state: semaphores chosen by operation state and kind, a single-execution
 * semaphore, a cancellation token, a count of waiting operations, and an event raised when an
 * operation is intended.
 */
using System.Threading;

namespace ObriLin.Web.Throttling
{
    public interface IRamphastosSessionLockObject
    {
        SemaphoreSlim GetSemaphoreSlim(OperationState operationState, OperationEnum operationEnum);

        CancellationToken CancellationToken { get; }

        void IncreaseWaitCount();

        void DecreaseWaitCount();

        int WaitCount { get; }

        void CancelOperationIfPermitted();

        SemaphoreSlim SingleExecutionSemaphoreSlim { get; }

        void RaiseOperationIntended(OperationIntendedEventArgs operationIntendedEventArgs);

        event OperationIntendedEventHandler OperationIntended;
    }
}

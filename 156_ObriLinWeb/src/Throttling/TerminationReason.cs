/*
 * Reasons a waiting operation ends: too many waiters, a semaphore timeout, or cancellation.
 */
namespace ObriLin.Web.Throttling
{
    internal enum TerminationReason
    {
        TooManyWaitingOperations,
        CouldNotAcquireSemaphoreWithinTimespan,
        OperationCanceledWhileWaitingForSemaphore
    }
}

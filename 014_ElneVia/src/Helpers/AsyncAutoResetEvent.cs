namespace ElneVia.Helpers;
/// <summary>
/// Auto-reset signal with async waiters. Set releases the oldest waiter or, if none is waiting,
/// stores one signal for the next WaitAsync.
/// </summary>
internal class AsyncAutoResetEvent
{
    private readonly LinkedList<TaskCompletionSource<bool>> waiters = new LinkedList<TaskCompletionSource<bool>>();

    private bool isSignaled;

    public AsyncAutoResetEvent(bool signaled)
    {
        isSignaled = signaled;
    }

    public Task<bool> WaitAsync(TimeSpan timeout)
    {
        return WaitAsync(timeout, CancellationToken.None);
    }

    public async Task<bool> WaitAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        TaskCompletionSource<bool> tcs;
        lock (waiters)
        {
            if (isSignaled)
            {
                isSignaled = false;
                return true;
            }
            // isSignaled is already false here, so a zero timeout is a non-blocking poll that
            // returns false.
            if (timeout == TimeSpan.Zero)
            {
                return isSignaled;
            }
            tcs = new TaskCompletionSource<bool>();
            waiters.AddLast(tcs);
        }
        // Cancelling completes the delay as cancelled, and WhenAny returns it without throwing, so
        // cancellation yields false unless a Set has already taken this waiter.
        if (await Task.WhenAny(tcs.Task, Task.Delay(timeout, cancellationToken)).ConfigureAwait(continueOnCapturedContext: false) == tcs.Task)
        {
            return true;
        }
        lock (waiters)
        {
            // If Set already removed this waiter, it is being released and owns the signal.
            return !waiters.Remove(tcs);
        }
    }

    public void Set()
    {
        TaskCompletionSource<bool> toRelease = null;
        lock (waiters)
        {
            if (waiters.Count > 0)
            {
                toRelease = waiters.First!.Value;
                waiters.RemoveFirst();
            }
            else if (!isSignaled)
            {
                isSignaled = true;
            }
        }
        // Completed outside the lock, so waiter continuations never run while the lock is held.
        toRelease?.SetResult(result: true);
    }
}

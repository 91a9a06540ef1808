/*
 * Runs pushed operations one at a time, in push order, on one dedicated thread. Push enqueues and
 * releases one semaphore permit. The executor waits for a permit, peeks at the head, runs it to
 * completion, and only then dequeues it. The queue therefore stays non-empty while an operation
 * runs, which EnsureOperationsFinished relies on to wait for it. Dispose cancels the token,
 * interrupts and joins the thread, and then disposes the token source and semaphore.
 */
using ObriLin.Core.Logging;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace ObriLin.Core.Threading;

public sealed class SequentialOperationContainer : IDisposable
{
    private readonly Thread executor;
    private IRamphastosController controller;

    /// <summary>
    /// Minimum time per operation in milliseconds. The delay starts together with the operation, so
    /// a 3 ms operation still occupies about 10 ms, while a 50 ms one gets no extra wait.
    /// </summary>
    public int ExecutionDelayMS { get; set; } = 10;

    private readonly IRamphastosLogger logger =
        RamphastosLogging.GetLogger(typeof(SequentialOperationContainer));

    private readonly ConcurrentQueue<SequentialOperation> operations = new();

    /// <summary>
    /// The count tracks pushed operations not yet taken by the executor, starting at zero and
    /// capped at int.MaxValue.
    /// </summary>
    private readonly SemaphoreSlim operationsAvailability = new(0, int.MaxValue);
    private readonly CancellationTokenSource cancelExecutor = new();

    public SequentialOperationContainer(IRamphastosController controller)
    {
        this.controller = controller;
        CancellationToken cancellationToken = cancelExecutor.Token;
        executor = new Thread(_ =>
        {
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    /*
                     * 1. Wait for the signal, given when new operation is inserted or thread is cancelled
                     * 2. Peek on queue and do operation
                     * 3. Remove operation
                     */
                    try
                    {
                        operationsAvailability.Wait(cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }

                    // Peeking instead of dequeuing keeps the running operation visible in the
                    // queue until it finishes.
                    if (operations.TryPeek(out SequentialOperation? operation))
                    {
                        try
                        {
                            Task.Run(async () =>
                                {
                                    // The delay is created before the operation runs, so both run
                                    // concurrently and only the remaining time is awaited.
                                    Task delay = Task.Delay(ExecutionDelayMS, cancellationToken);
                                    await operation.Execute(controller);
                                    await delay;
                                })
                                .Wait(
                                    /*
                                     * We ran into a thread abortion while waiting for the user to
                                     * take an action inside a prompt. We need to stop everything
                                     * right away.
                                     */
                                    cancellationToken);
                        }
                        catch (ThreadInterruptedException)
                        {
                            // Happens when thread is removed. There will probably be more exceptions, trying to remove again.
                            return;
                        }
                        catch (OperationCanceledException)
                        {
                            return;
                        }
                        catch (Exception exc)
                        {
                            // Logged only; the loop continues and the operation is still removed
                            // below.
                            logger.Error("Exception killed queued operation", exc);
                        }

                        // Only this thread dequeues, so the head is the operation just peeked.
                        operations.TryDequeue(out SequentialOperation _);
                    }
                }
            }
            catch (Exception exc)
            {
                logger.Error("Exception killed executor thread", exc);
            }
        });

        executor.Name = "SequentialOperationContainer executor thread";
        executor.Start();

        if (logger.IsDebugEnabled())
            logger.Debug("Creating sequential operation container");
    }

    public void Push(SequentialOperation sequentialOperation)
    {
        operations.Enqueue(sequentialOperation);

        try
        {
            operationsAvailability.Release();
        }
        catch (ObjectDisposedException)
        {
            //Strange but may happen
        }
    }

    private bool QueueContainsOperations()
    {
        return !operations.IsEmpty;
    }

    /// <summary>
    /// Polls every 100 ms until the queue is empty, throwing if the container is disposed or the
    /// executor has died. With returnIfBlocked it returns as soon as the executor is in a wait
    /// state, which includes waiting on a running operation.
    /// </summary>
    public async Task EnsureOperationsFinished(bool returnIfBlocked = false)
    {
        while (QueueContainsOperations())
        {
            if (returnIfBlocked && executor.ThreadState.HasFlag(ThreadState.WaitSleepJoin))
                return;

            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            if (!executor.IsAlive)
                throw new InvalidOperationException("executor thread has terminated");

            await Task.Delay(100)
                .ConfigureAwait(false);
        }
    }

    public bool IsDisposed { get; private set; }

    public void Dispose()
    {
        if (IsDisposed)
            return;

        cancelExecutor.Cancel();
        // Interrupt breaks blocking waits that do not observe the token, and Join blocks until the
        // thread exits.
        executor.Interrupt();
        executor.Join();

        // Disposed only after Join, so the executor can no longer touch them.
        cancelExecutor.Dispose();
        operationsAvailability.Dispose();

        IsDisposed = true;
    }
}

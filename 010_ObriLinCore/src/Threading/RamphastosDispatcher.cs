/*
 * Runs actions through a TaskScheduler and runs them inline instead when the caller is already on
 * the dispatcher's target thread. An instance holds either a fixed scheduler with an optional
 * target thread id, or a getter resolved on every call; the static factories choose between these.
 * A process-wide UI dispatcher and UI thread id are set once, by whichever
 * EnsureGlobalUiThreadDispatcherInitialized call comes first. Invoke blocks until the action
 * completes, BeginInvoke returns immediately, and the InvokeAsync overloads block only until the
 * delegate has returned its task. Every blocking wait runs with the synchronization context
 * suppressed.
 */
using ObriLin.Core.Checks;
using ObriLin.Core.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObriLin.Core.Threading;

public class RamphastosDispatcher : IRamphastosDispatcher
{
    private readonly TaskScheduler? taskScheduler;
    private readonly Func<TaskScheduler>? taskSchedulerGetter;
    /// <summary>
    /// Managed thread id on which calls run inline; when null, every call goes through the
    /// scheduler.
    /// </summary>
    private readonly int? desiredTargetThread;

    internal static IRamphastosDispatcher? GlobalUiThreadDispatcher;

    internal static int? UiThreadId;

    /// <summary>
    /// Only the first call has any effect, and it records the calling thread as the UI thread, so
    /// it must run on that thread. Later calls are ignored even when they pass a different
    /// scheduler.
    /// </summary>
    public static void EnsureGlobalUiThreadDispatcherInitialized(TaskScheduler taskScheduler)
    {
        if (GlobalUiThreadDispatcher == null)
        {
            UiThreadId = Thread.CurrentThread.ManagedThreadId;
            GlobalUiThreadDispatcher = new RamphastosDispatcher(taskScheduler, UiThreadId);
        }
    }

    /// <summary>
    /// Same first-call-wins rule as the overload above, with the caller supplying the dispatcher.
    /// </summary>
    public static void EnsureGlobalUiThreadDispatcherInitialized(IRamphastosDispatcher dispatcher)
    {
        if (GlobalUiThreadDispatcher == null)
        {
            GlobalUiThreadDispatcher = dispatcher;
            UiThreadId = Thread.CurrentThread.ManagedThreadId;
        }
    }

    /// <summary>
    /// A fixed scheduler takes precedence. The getter is invoked on each call, so a delayed
    /// scheduler is resolved when work is dispatched. Throws when neither is set.
    /// </summary>
    private TaskScheduler GetTaskScheduler()
    {
        if (taskScheduler != null)
            return taskScheduler;

        if (taskSchedulerGetter != null)
            return taskSchedulerGetter.Invoke();

        throw new Exception(
            "Case for retrieving TaskScheduler not covered. We should not end up here.");
    }

    private RamphastosDispatcher(TaskScheduler? taskScheduler, int? uiThreadId = null)
    {
        this.taskScheduler = taskScheduler;
        desiredTargetThread = uiThreadId;
    }

    public static RamphastosDispatcher CreateOnCurrentThread()
    {
        // Calls made from the creating thread run inline, and calls from other threads are queued
        // on the scheduler that was current at creation.
        return new RamphastosDispatcher(TaskScheduler.Current,
            Thread.CurrentThread.ManagedThreadId);
    }

    public static RamphastosDispatcher CreateOnAnyThread()
    {
        // No target thread is set, so even calls from the creating thread are scheduled.
        return new RamphastosDispatcher(TaskScheduler.Current, null);
    }

    public static RamphastosDispatcher CreateWithoutScheduler()
    {
        return new RamphastosDispatcher(taskSchedulerGetter: null);
    }

    /// <summary>
    /// FromCurrentSynchronizationContext throws when the thread has no synchronization context, so
    /// this falls back to the current scheduler.
    /// </summary>
    public static RamphastosDispatcher CreateOnCurrentSynchronizationContext()
    {
        try
        {
            return new RamphastosDispatcher(TaskScheduler.FromCurrentSynchronizationContext(),
                Thread.CurrentThread.ManagedThreadId);
        }
        catch (Exception)
        {
            return CreateOnCurrentThread();
        }
    }

    private RamphastosDispatcher(Func<TaskScheduler>? taskSchedulerGetter)
    {
        this.taskSchedulerGetter = taskSchedulerGetter;
    }

    /// <summary>
    ///     Shall only be used if initial dispatcher could not be assigned during creation due to missing thread-scheduler.
    /// </summary>
    public RamphastosDispatcher FromDelayed(Func<TaskScheduler> desiredTaskSchedulerGetter)
    {
        // Builds a fresh getter-based dispatcher with no target thread, independent of this
        // instance's state.
        return new RamphastosDispatcher(desiredTaskSchedulerGetter);
    }

    public void Invoke(Action action)
    {
        Check.ArgumentNullCheck(action);

        var scheduler = GetTaskScheduler();

        if (scheduler == null ||
            (desiredTargetThread != null &&
             Thread.CurrentThread.ManagedThreadId == desiredTargetThread))
        {
            /*
             * Either no scheduler available or we are on target-thread.
             * We can be certain that we do not require invoking because of the IfRequired-constraint.
             */
            action.Invoke();
            return;
        }

        // Running inline on the target thread matters here, because blocking on work queued to the
        // thread that is doing the waiting could never finish. HideScheduler makes tasks started
        // inside the action see the default scheduler rather than this one.
        Task? task = Task.Factory.StartNew(action,
            CancellationToken.None,
            TaskCreationOptions.HideScheduler,
            scheduler);

        using NoSynchronizationContextScope.Execution _ = NoSynchronizationContextScope.Enter();
        // Waits for the action to finish; an exception it throws is rethrown here wrapped in an
        // AggregateException.
        task.Wait();
    }

    public void BeginInvoke(Action action)
    {
#pragma warning disable CS0618
        Check.ArgumentNullCheck(action);
#pragma warning restore CS0618
        TaskScheduler? scheduler = GetTaskScheduler();

        if (scheduler == null ||
            (desiredTargetThread != null &&
             Thread.CurrentThread.ManagedThreadId == desiredTargetThread))
        {
            /*
             * Either no scheduler available or we are on target-thread.
             * We can be certain that we do not require invoking because of the IfRequired-constraint.
             */
            action.Invoke();
            return;
        }

        // Nothing waits on this task, so exceptions from the action stay in the
        // returned-and-dropped task.
        Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, scheduler);
    }

    public Task InvokeAsync(Func<Task> asyncMethod)
    {
        return InvokeAsync(asyncMethod, CancellationToken.None);
    }

    public Task InvokeAsync(Func<Task> asyncMethod, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(asyncMethod);
        TaskScheduler? scheduler = GetTaskScheduler();

        if (scheduler == null ||
            (desiredTargetThread != null &&
             Thread.CurrentThread.ManagedThreadId == desiredTargetThread))
        {
            /*
             * Either no scheduler available or we are on target-thread.
             * We can be certain that we do not require invoking because of the IfRequired-constraint.
             */
            return asyncMethod.Invoke();
        }

        // StartNew with a task-returning delegate yields a Task<Task>. Its Result below waits only
        // until the delegate returns, and the inner task is handed back unawaited.
        Task<Task> task = Task.Factory.StartNew(asyncMethod, cancellationToken,
            TaskCreationOptions.None, scheduler);

        using NoSynchronizationContextScope.Execution _ = NoSynchronizationContextScope.Enter();
        return task.Result;
    }

    public Task<T> InvokeAsync<T>(Func<Task<T>> asyncMethod)
    {
        return InvokeAsync(asyncMethod, CancellationToken.None);
    }

    public Task<T> InvokeAsync<T>(Func<Task<T>> asyncMethod, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(asyncMethod);

        if (taskScheduler == null ||
            (desiredTargetThread != null &&
             Thread.CurrentThread.ManagedThreadId == desiredTargetThread))
        {
            /*
             * Either no scheduler available or we are on target-thread.
             * We can be certain that we do not require invoking because of the IfRequired-constraint.
             */
            return asyncMethod.Invoke();
        }

        // As in the non-generic overload, the outer task only runs the delegate, and its Result is
        // the inner task that the caller awaits.
        Task<Task<T>> task = Task.Factory.StartNew(asyncMethod, cancellationToken,
            TaskCreationOptions.None, taskScheduler);

        using NoSynchronizationContextScope.Execution _ = NoSynchronizationContextScope.Enter();
        return task.Result;
    }
}

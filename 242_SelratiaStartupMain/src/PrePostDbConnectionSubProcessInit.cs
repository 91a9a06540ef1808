/*
 * Models a sub process start-up as two phases: a pre-database-connection task, and a
 * post-database-connection task that is started only if the pre task succeeded. Instances can be
 * chained after a preamble task, skipped on cancellation, or combined. The post phase starts only
 * when RunPostDbConnectionIfPreCompletedSuccessfullyAsync is called.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Startup.Main;

public class PrePostDbConnectionSubProcessInit
{
    private readonly Func<Task> startPostDbConnection;

    /// <summary>
    /// A shared instance whose two phases are both already-completed tasks, because the constructor
    /// replaces nulls.
    /// </summary>
    private static readonly Lazy<PrePostDbConnectionSubProcessInit> DoNothingLazy = new(()
        => new PrePostDbConnectionSubProcessInit(null, null));

    public static PrePostDbConnectionSubProcessInit DoNothing => DoNothingLazy.Value;

    //= Lifecycle of initialization... =
    //1: Configure and spawn sub process
    //2: After sub process is running and before db connection ==> Run PreDbConnectionTask
    //3: After process running and after db connection ==> starting PostDbConnectionTask
    public Task PreDbConnectionTask { get; private set; }
    public Task PostDbConnectionTask { get; private set; }

    public PrePostDbConnectionSubProcessInit(Task preDbConnectionTask, Func<Task> startPostDbConnection)
    {
        this.PreDbConnectionTask = preDbConnectionTask ?? Task.CompletedTask;
        this.startPostDbConnection = startPostDbConnection ?? (() => Task.CompletedTask);
    }

    public static PrePostDbConnectionSubProcessInit CreateAfterPreamble(
        Task preambleTask, Func<PrePostDbConnectionSubProcessInit> init)
    {
        // init runs at most once, after the preamble finishes whatever its outcome, and the post
        // phase reuses that same instance.
        var lz = new Lazy<PrePostDbConnectionSubProcessInit>(init);
        return new PrePostDbConnectionSubProcessInit(
            preambleTask.ContinueWith(
                _ => lz.Value.PreDbConnectionTask,
                TaskContinuationOptions.RunContinuationsAsynchronously).Unwrap(),
            () => lz.Value.RunPostDbConnectionIfPreCompletedSuccessfullyAsync()
        );
    }

    public static PrePostDbConnectionSubProcessInit CreateWithCancellation(
        System.Threading.CancellationToken ct,
        Func<PrePostDbConnectionSubProcessInit> init)
    {
        // When cancellation is already requested, init is never called; the pre task is cancelled,
        // so RunPostDbConnectionIfPreCompletedSuccessfullyAsync completes without invoking the
        // post lambda.
        if (ct.IsCancellationRequested)
        {
            return new PrePostDbConnectionSubProcessInit(Task.FromCanceled(ct), () => Task.FromCanceled(ct));
        }

        return init();
    }

    public Task RunPostDbConnectionIfPreCompletedSuccessfullyAsync()
    {
        if (PostDbConnectionTask != null)
        {
            return PostDbConnectionTask;
        }

        // The task is cached after the first call. A faulted or cancelled pre task yields a
        // successfully completed post task, so pre errors surface only through
        // PreDbConnectionTask.
        PostDbConnectionTask = PreDbConnectionTask.ContinueWith(preTask => preTask.IsCompletedSuccessfully
                ? startPostDbConnection()
                : Task.CompletedTask,
            TaskContinuationOptions.RunContinuationsAsynchronously).Unwrap();
        return PostDbConnectionTask;
    }

    /// <summary>
    /// The combined pre task waits for all instances. The combined post phase runs only if every
    /// pre task succeeded, and then starts each instance's own post phase. With no inits, both
    /// tasks complete at once.
    /// </summary>
    public static PrePostDbConnectionSubProcessInit Combine(params PrePostDbConnectionSubProcessInit[] inits)
    {
        // ReSharper disable ComplexConditionExpression
        return new PrePostDbConnectionSubProcessInit(
            Task.WhenAll(inits.Select(init => init.PreDbConnectionTask)),
            () => Task.WhenAll(inits.Select(init => init.RunPostDbConnectionIfPreCompletedSuccessfullyAsync())));
        // ReSharper restore ComplexConditionExpression
    }
}

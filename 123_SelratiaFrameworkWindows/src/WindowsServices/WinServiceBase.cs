/*
 * Helpers for a Windows service that runs a set of long-lived tasks. A watchdog treats any task
 * ending without cancellation as a failure: it logs the task, cancels the rest, waits for them and
 * ends the process with a non-zero code. A shutdown routine cancels the tasks, waits a bounded
 * time and reports their outcomes. A console mode starts the service, restarts it whenever
 * ExitCode becomes non-zero, and stops on a key press. All logging goes through caller-supplied
 * info and error callbacks.
 */
using System.ServiceProcess;
using System.Text;

namespace Selratia.Framework.Windows.WindowsServices;

public class WinServiceBase : ServiceBase
{
    public delegate void FailureExit();

    #region Delegates

    protected delegate void ErrorLogCallBack(string str);

    protected delegate void InfoLogCallBack(string str);

    #endregion

    /// <summary>
    /// Waits for the first watched task to end. An empty task list makes WhenAny throw; the general
    /// catch logs that, and the process still exits.
    /// </summary>
    protected async Task TaskWatchdogAsync(
        CancellationTokenSource cancellationTokenSource,
        CancellationToken cancellationToken,
        IList<Task> tasksToWatch,
        TimeSpan shutDownWaitTime,
        ErrorLogCallBack errorLogCallBack,
        InfoLogCallBack infoLogCallBack)
    {
        try
        {
            Task finishedTask = await Task.WhenAny(tasksToWatch);

            // A pending cancellation means a normal shutdown is already under way, so the method
            // returns without ending the process.
            if (cancellationToken.IsCancellationRequested)
            {
                infoLogCallBack(
                    "Detected a finished task, but there is already a cancellation pending. No further actions required.");
                return;
            }

            errorLogCallBack("A task was finished without cancellation-request. Stop!");
            errorLogCallBack(
                "Task which may have caused the error: ID '" + finishedTask.Id + "' with Status '" +
                finishedTask.Status + "'.");
            errorLogCallBack("Exception on this task: '" + finishedTask.Exception + "'.");
            if (finishedTask.Exception != null)
            {
                foreach (Exception innerException in finishedTask.Exception.InnerExceptions)
                {
                    errorLogCallBack("innerException: " + innerException);
                }
            }

            // Cancelling lets the other tasks stop. Awaiting WhenAll then rethrows the first
            // failure, and a cancelled task surfaces as TaskCanceledException, which is ignored.
            cancellationTokenSource.Cancel();
            await Task.WhenAll(tasksToWatch).ConfigureAwait(false);
        }
        catch (TaskCanceledException)
        {
            // Nothing to do with this exception.
        }
        catch (Exception e)
        {
            errorLogCallBack("Error during shutdown: " + e);
        }

        // Both catch paths also lead here, so every path except the pending-cancellation return
        // ends in Environment.Exit(-1).
        LogTasks(tasksToWatch, infoLogCallBack, errorLogCallBack);
        #pragma warning disable CS0618 // Type or member is obsolete
        this.ExitCode = 1;
        infoLogCallBack("Exit with failure to provoke the recovery mechanism of WindowsService.");
        Environment.Exit(-1);
    }

    /// <summary>
    /// Cancels the tasks, waits at most shutDownWaitTime for them, then logs a status summary. The
    /// token source is disposed in every case, including the early return when cancellation is
    /// already pending.
    /// </summary>
    protected void OnShutdown(
        CancellationTokenSource cancellationTokenSource,
        CancellationToken cancellationToken,
        IList<Task> tasksToWatch,
        TimeSpan shutDownWaitTime,
        InfoLogCallBack infoLogCallBack,
        ErrorLogCallBack errorLogCallBack)
    {
        try
        {
            infoLogCallBack($"Shutdown requested... ExitCode={this.ExitCode}");

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            cancellationTokenSource.Cancel();
            // WaitAll returns false on timeout, and that result is ignored; it throws
            // AggregateException when any task faulted or was cancelled.
            Task.WaitAll(tasksToWatch.ToArray(), shutDownWaitTime);
        }
        catch (AggregateException ae)
        {
            var sb = new StringBuilder();
            // Returning true marks every inner exception as handled, so Handle rethrows nothing.
            ae.Handle(ex =>
            {
                sb.AppendFormat("{0} {1}\n", ae.Message, ex);
                if (ex.InnerException != null)
                {
                    sb.AppendFormat("InnerException: {0} \n", ex.InnerException.Message);
                }

                return true;
            });
            errorLogCallBack(sb.ToString());
        }
        catch (Exception e)
        {
            errorLogCallBack($"{e.Message} {e}");
            if (e.InnerException != null)
            {
                errorLogCallBack("InnerException: " + e.InnerException.Message + " ");
            }
        }
        finally
        {
            cancellationTokenSource.Dispose();

            // Example: three tasks, two completed and one cancelled, log Completed Tasks:2/3,
            // Faulted Tasks:0/3, Canceled Tasks:1/3; tasks still running after the timeout fall
            // into no group.
            IList<int> completedTasks =
                tasksToWatch.Where(t => t.Status == TaskStatus.RanToCompletion).Select(t => t.Id)
                    .ToList();
            IList<int> faultedTasks =
                tasksToWatch.Where(t => t.Status == TaskStatus.Faulted).Select(t => t.Id).ToList();
            IList<int> cancelledTasks =
                tasksToWatch.Where(t => t.Status == TaskStatus.Canceled).Select(t => t.Id).ToList();

            infoLogCallBack(
                String.Format(
                    "Finished with shutdown. Completed Tasks:{1}/{0}, Faulted Tasks:{2}/{0}, Canceled Tasks:{3}/{0} Bye!",
                    tasksToWatch.Count, completedTasks.Count, faultedTasks.Count, cancelledTasks.Count));

            LogTasks(tasksToWatch, infoLogCallBack, errorLogCallBack);
        }
    }

    protected void OnStop(InfoLogCallBack infoLogCallBack)
    {
        infoLogCallBack("Stop requested. Executing shutdown.");
        // This calls the parameterless ServiceBase.OnShutdown, which a subclass may override, not
        // the callback-taking helper above.
        OnShutdown();
    }

    /// <summary>
    /// Runs the service as a console program: starts it, polls every 200 ms until a key is pressed,
    /// then calls OnStop.
    /// </summary>
    protected void TestStartupAndStop(string[] args, InfoLogCallBack infoLogCallBack)
    {
        Console.WriteLine("WindowsService executed as ConsoleApplication.");
        infoLogCallBack("WindowsService executed as ConsoleApplication.");
        this.OnStart(args);

        Console.WriteLine("Please press any key to stop.");
        infoLogCallBack("Please press any key to stop.");
        while (!Console.KeyAvailable)
        {
            Thread.Sleep(200);
            // A non-zero ExitCode triggers a restart: ServiceBase's own OnShutdown is called
            // through base, ExitCode is reset to 0 and OnStart runs again.
            if (this.ExitCode != 0)
            {
                #pragma warning restore CS0618 // Type or member is obsolete
                string logString = "Detected ExitCode == '" + this.ExitCode + "'. Shutdown.";
                Console.WriteLine(logString);
                infoLogCallBack(logString);
                base.OnShutdown();

                #pragma warning disable CS0618 // Type or member is obsolete
                this.ExitCode = 0;
                this.OnStart(args);
            }
        }

        Console.WriteLine("Shutdown requested.");
        infoLogCallBack("Shutdown requested.");
        this.OnStop();
    }

    /// <summary>
    /// Faulted tasks go to the error callback and all others to info. Because the try wraps the
    /// whole loop, an exception from a callback stops logging for the remaining tasks.
    /// </summary>
    private static void LogTasks(
        IEnumerable<Task> tasks,
        InfoLogCallBack infoLogCallBack,
        ErrorLogCallBack errorLogCallBack)
    {
        try
        {
            foreach (Task task in tasks)
            {
                var s = new StringBuilder();
                s.Append("Task with Status '" + task.Status + "' and Id " + task.Id + ":");
                if (task.Exception != null)
                {
                    s.Append(" with Exception '" + task.Exception.Message + "'");
                    foreach (Exception innerException in task.Exception.InnerExceptions)
                    {
                        s.Append(" and InnerException '" + innerException + "'");
                    }
                }

                string logString = s.ToString();

                if (task.Status == TaskStatus.Faulted)
                {
                    errorLogCallBack(logString);
                }
                else
                {
                    infoLogCallBack(logString);
                }
            }
        }
        catch (Exception e)
        {
            errorLogCallBack("Exception during logging of tasks: " + e);
        }
    }
}

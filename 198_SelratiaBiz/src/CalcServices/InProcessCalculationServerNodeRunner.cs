/*
 * Starts and stops an in-process calculation server and node as background tasks, keeping all
 * mutable state (running flag, status strings, cancellation token sources, lock) in a separate
 * keeper object rather than on the runner. TryStartServerAndNode and TryStopServerAndNode both
 * take the keeper's lock and flip the running flag. Start replaces each token source and queues a
 * Task.Run that calls StartUp and waits for the first returned task to end. Stop cancels and
 * disposes the sources, node first, then server. The status getters only read strings written by
 * the background tasks and the stop methods.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;

namespace Selratia.Biz.CalcServices;

public class InProcessCalculationServerNodeRunner : ICalculationServiceRunner
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ICalculationNode calculationNode;
    private readonly ICalculationServer calculationServer;
    private readonly InProcessCalculationServerNodeRunnerKeeper inProcessCalculationServerNodeRunnerKeeper;

    public InProcessCalculationServerNodeRunner(ICalculationNode calculationNode, ICalculationServer calculationServer, IColibriLoggerSingleton logger, InProcessCalculationServerNodeRunnerKeeper inProcessCalculationServerNodeRunnerKeeper)
    {
        this.calculationNode = calculationNode;
        this.calculationServer = calculationServer;
        this.logger = logger;
        this.inProcessCalculationServerNodeRunnerKeeper = inProcessCalculationServerNodeRunnerKeeper;

        // Building a runner marks the keeper as not running, so the next TryStartServerAndNode
        // passes its guard unless a start has completed since.
        inProcessCalculationServerNodeRunnerKeeper.AreServerAndNodeRunning = false;
    }

    public bool AreServerAndNodeRunning()
    {
        return inProcessCalculationServerNodeRunnerKeeper.AreServerAndNodeRunning;
    }

    public string GetServerStatusString()
    {
        return inProcessCalculationServerNodeRunnerKeeper.CurrentServerStatusString;
    }

    public string GetNodeStatusString()
    {
        return inProcessCalculationServerNodeRunnerKeeper.CurrentNodeStatusString;
    }

    public void TryStartServerAndNode()
    {
        lock (inProcessCalculationServerNodeRunnerKeeper.ServerNodeLockObject)
        {
            if (inProcessCalculationServerNodeRunnerKeeper.AreServerAndNodeRunning)
            {
                logger.Debug("Already initialized! No action.");
                return;
            }

            try
            {
                StartServer();
                StartNode();

                // Set only when both StartServer and StartNode return without throwing; otherwise
                // the error is logged and the flag stays false. Both return as soon as Task.Run
                // has queued the work, so failures inside the background tasks never reach this
                // catch.
                inProcessCalculationServerNodeRunnerKeeper.AreServerAndNodeRunning = true;
            }
            catch (Exception e)
            {
                logger.Error("Error during startup!", e);
            }
        }
    }

    public void TryStopServerAndNode()
    {
        lock (inProcessCalculationServerNodeRunnerKeeper.ServerNodeLockObject)
        {
            if (!inProcessCalculationServerNodeRunnerKeeper.AreServerAndNodeRunning)
            {
                logger.Warn("Already stopped! No action.");
                return;
            }
            
            // The node is cancelled before the server; exceptions from Cancel are logged inside
            // the CancelAndDispose methods.
            StopNode();
            StopServer();

            // The sleep happens while the lock is held, so a concurrent start or stop call waits
            // at least this second.
            Thread.Sleep(1000); // Thread sleeping to give tasks the chance to finish the current process

            inProcessCalculationServerNodeRunnerKeeper.AreServerAndNodeRunning = false;
        }
    }

    private void StartServer()
    {
        logger.Debug("Starting local CalculationServer.");

        CancelAndDisposeCancellationTokenSourceServer();
        // The previous source was cancelled and disposed just before this, so a server task still
        // running from an earlier start sees its own token cancelled.
        inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceServer = new CancellationTokenSource();
        // The token given to Task.Run only keeps the delegate from starting if it is already
        // cancelled; the running server is cancelled through the token that ServerTaskAsync reads
        // from the keeper and passes to StartUp.
        Task.Run(async () =>
            {
                await ServerTaskAsync().ConfigureAwait(false);
            },
            inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceServer.Token);
    }

    private async Task ServerTaskAsync()
    {
        inProcessCalculationServerNodeRunnerKeeper.CurrentServerStatusString = "Starting up CalculationServer...";
        try
        {
            Task[] tasks = calculationServer.StartUp(inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceServer.Token);
            // Reported as running as soon as StartUp returns, before any of its tasks has
            // completed.
            inProcessCalculationServerNodeRunnerKeeper.CurrentServerStatusString = "CalculationServer is running.";
            
            // Returns when the first task ends while the others may still run, and the status then
            // becomes stopped. WhenAny does not throw for faulted or cancelled tasks, so the
            // catches see only errors from StartUp or WhenAny itself. For example, an empty array
            // makes WhenAny throw ArgumentException, which is logged as a fatal error.
            await Task.WhenAny(tasks).ConfigureAwait(false);
            logger.DebugFormat("A task of the server was finished.");

            LogTasks(tasks);
        }
        catch (OperationCanceledException)
        {
            logger.Debug("Task cancelled.");
        }
        catch (Exception e)
        {
            logger.Error("Fatal error!", e);
        }

        // Reached on every path, so once a cancelled task ends this overwrites the "Cancel Server"
        // text written by StopServer.
        inProcessCalculationServerNodeRunnerKeeper.CurrentServerStatusString = "CalculationServer stopped.";
    }

    private void StartNode()
    {
        logger.Debug("Starting local CalculationNode.");

        CancelAndDisposeCancellationTokenSourceNode();
        inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceNode = new CancellationTokenSource();
        Task.Run(async () =>
            {
                await NodeTaskAsync().ConfigureAwait(false);
            },
            inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceNode.Token);
    }

    /// <summary>
    /// Same flow as ServerTaskAsync, using the node's token source and status string.
    /// </summary>
    private async Task NodeTaskAsync()
    {
        inProcessCalculationServerNodeRunnerKeeper.CurrentNodeStatusString = "Starting up CalculationNode...";
        try
        {
            var tasks = calculationNode.StartUp(inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceNode.Token);
            inProcessCalculationServerNodeRunnerKeeper.CurrentNodeStatusString = "CalculationNode is running.";
            
            await Task.WhenAny(tasks).ConfigureAwait(false);
            logger.DebugFormat("A task of the node was finished.");

            LogTasks(tasks);
        }
        catch (OperationCanceledException)
        {
            logger.Debug("Task cancelled.");
        }
        catch (Exception e)
        {
            logger.Error("Fatal error!", e);
        }

        inProcessCalculationServerNodeRunnerKeeper.CurrentNodeStatusString = "CalculationNode stopped.";
    }

    /// <summary>
    /// Tasks still running are logged with their current status; only faulted tasks have their
    /// inner exceptions logged one by one.
    /// </summary>
    private void LogTasks(IEnumerable<Task> tasks)
    {
        foreach (var task in tasks)
        {
            logger.DebugFormat("Task: Status: '{0}'. ", task.Status);

            if (task.Status == TaskStatus.Faulted)
            {
                if (task.Exception == null)
                {
                    logger.Error("Task was faulted but has no exception!");
                }
                else
                {
                    foreach (var exception in task.Exception.InnerExceptions)
                    {
                        logger.DebugFormat("Inner exception of task:" + exception.Message, exception);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cancel runs registered callbacks synchronously and can throw their exceptions, so it is
    /// wrapped to make sure Dispose still runs; a null source is skipped by the null-conditional
    /// calls.
    /// </summary>
    internal void CancelAndDisposeCancellationTokenSourceServer()
    {
        try
        {
            inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceServer?.Cancel();
        }
        catch (Exception ex)
        {
            logger.Error(ex);
        }
        inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceServer?.Dispose();
    }
    
    internal void CancelAndDisposeCancellationTokenSourceNode()
    {
        try
        {
            inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceNode?.Cancel();
        }
        catch (Exception ex)
        {
            logger.Error(ex);
        }
        inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceNode?.Dispose();
    }
    
    private void StopServer()
    {
        logger.Debug("Cancelling local CalculationServer.");

        CancelAndDisposeCancellationTokenSourceServer();

        // With the field null, the next CancelAndDispose call does nothing.
        inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceServer = null;
        inProcessCalculationServerNodeRunnerKeeper.CurrentServerStatusString = "Cancel Server";
    }

    private void StopNode()
    {
        logger.Debug("Cancelling local CalculationNode.");

        CancelAndDisposeCancellationTokenSourceNode();

        inProcessCalculationServerNodeRunnerKeeper.CancellationTokenSourceNode = null;
        inProcessCalculationServerNodeRunnerKeeper.CurrentNodeStatusString = "Cancel Node";
    }
}

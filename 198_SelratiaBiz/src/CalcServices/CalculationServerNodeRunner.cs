/*
 * Keeps a calculation server and node running only while calculation tasks are pending, by way of
 * a background polling loop. StartRunner launches the loop and Stop cancels it. Both keep their
 * running flag, cancellation source and lock in the injected CalculationServerNodeRunnerKeeper
 * rather than in this instance, so runners given the same keeper see one state. Every query, start
 * and stop goes through GetRunner, which picks the in-process or the sub-process runner from a
 * configuration setting. The loop counts pending tasks on each pass, then stops the server and
 * node, starts them if permitted, or just waits.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;
using Selratia.Permissions;

namespace Selratia.Biz.CalcServices;

public class CalculationServerNodeRunner : ICalculationServerNodeRunner
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IRecipeCalculationTaskLoadSaveService recipeCalculationTaskLoadSaveService;
    private readonly IConfigurationManager configurationManager;
    private readonly InProcessCalculationServerNodeRunner inProcessCalculationServerNodeRunner;
    private readonly SubProcessCalculationServerNodeRunner subProcessCalculationServerNodeRunner;
    /// <summary>
    /// Holds the running flag, cancellation source and lock that StartRunner, Stop and the
    /// observer's failure handler all use.
    /// </summary>
    private readonly CalculationServerNodeRunnerKeeper calculationServerNodeRunnerKeeper;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

    public CalculationServerNodeRunner(IColibriLoggerSingleton logger,
        IRecipeCalculationTaskLoadSaveService recipeCalculationTaskLoadSaveService,
        IConfigurationManager configurationManager,
        InProcessCalculationServerNodeRunner inProcessCalculationServerNodeRunner,
        SubProcessCalculationServerNodeRunner subProcessCalculationServerNodeRunner,
        CalculationServerNodeRunnerKeeper calculationServerNodeRunnerKeeper,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        this.logger = logger;
        this.recipeCalculationTaskLoadSaveService = recipeCalculationTaskLoadSaveService;
        this.configurationManager = configurationManager;
        this.inProcessCalculationServerNodeRunner = inProcessCalculationServerNodeRunner;
        this.subProcessCalculationServerNodeRunner = subProcessCalculationServerNodeRunner;
        this.calculationServerNodeRunnerKeeper = calculationServerNodeRunnerKeeper;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
    }

    /// <summary>
    /// The setting is read again on every call, so each status query, start and stop goes to
    /// whichever runner the current setting names.
    /// </summary>
    private ICalculationServiceRunner GetRunner()
    {
        return IsColibriInProcessCalculationForced() ? inProcessCalculationServerNodeRunner : subProcessCalculationServerNodeRunner;
    }

    public bool AreServerAndNodeRunning()
    {
        return GetRunner().AreServerAndNodeRunning();
    }

    public void StartRunner()
    {
        // The lock makes the check and the set of IsServiceRunning one step against Stop and the
        // failure handler, so two concurrent calls cannot start two observers.
        lock (calculationServerNodeRunnerKeeper.ServiceRunningLockObject)
        {
            if (calculationServerNodeRunnerKeeper.IsServiceRunning)
            {
                logger.Debug("Runner is already running.");
                return;
            }
            // A new source is created on each start; the local copy below pins this start's token
            // for the observer and its failure handler, even if a later start replaces the
            // keeper's source.
            calculationServerNodeRunnerKeeper.CancellationTokenSourceRunner = new CancellationTokenSource();
            // The observer runs as a background task without being awaited, so StartRunner returns
            // at once; a failure of the loop is logged and clears IsServiceRunning, so a later
            // StartRunner starts a new observer.
            var cancellationTokenSource = calculationServerNodeRunnerKeeper.CancellationTokenSourceRunner;
            Task.Run(async () =>
            {
                try
                {
                    await ObserverTaskAsync(cancellationTokenSource.Token).ConfigureAwait(false);
                }
                catch (Exception ex) when (!cancellationTokenSource.IsCancellationRequested)
                {
                    logger.Error($"Observer of runner failed: {ex}");
                    lock (calculationServerNodeRunnerKeeper.ServiceRunningLockObject)
                    {
                        // The flag is cleared only if no later start has replaced the source, so a
                        // failure of an old observer cannot mark a newer one as stopped.
                        if (calculationServerNodeRunnerKeeper.CancellationTokenSourceRunner == cancellationTokenSource)
                        {
                            calculationServerNodeRunnerKeeper.IsServiceRunning = false;
                        }
                    }
                }
            });
            // The flag is set while the lock is still held, and the failure handler needs the same
            // lock, so it cannot clear the flag before it is set.
            calculationServerNodeRunnerKeeper.IsServiceRunning = true;
        }
    }

    private async Task ObserverTaskAsync(CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            var noPendingTasks = await this.recipeCalculationTaskLoadSaveService.CountPendingTasksAsync(cancellationToken).ConfigureAwait(false);
            // With nothing pending and the server and node up, they are stopped; the longer 20 s
            // wait gives the stop time before the next check.
            if (noPendingTasks == 0 && AreServerAndNodeRunning())
            {
                logger.DebugFormat("We have no pending ProductTemplate calculation tasks, but node and server are running => we stop them!");
                TryStopServerAndNode();
                await SleepService.WaitAsync(TimeSpan.FromSeconds(20), cancellationToken).ConfigureAwait(false);
                continue;
            }

            // With, for example, 3 pending tasks and nothing running, a start is attempted
            // (subject to permission) and the loop waits 10 s before checking again.
            if (noPendingTasks > 0 && !AreServerAndNodeRunning())
            {
                logger.DebugFormat("We found {0} pending task(s) for ProductTemplate calculation, we start node and server!", noPendingTasks);
                TryStartServerAndNodeIfAllowed();
                await SleepService.WaitAsync(TimeSpan.FromSeconds(10), cancellationToken).ConfigureAwait(false);
                continue;
            }
            // Steady state (tasks pending and running, or none pending and stopped) polls every 5
            // s.
            await SleepService.WaitAsync(TimeSpan.FromSeconds(5), cancellationToken).ConfigureAwait(false);
        }
        // Leaving the loop through cancellation also stops the server and node.
        logger.Debug("Cancellation of runner requested.");
        TryStopServerAndNode();
    }
    private void TryStopServerAndNode()
    {
        GetRunner().TryStopServerAndNode();
    }

    private void TryStartServerAndNodeIfAllowed()
    {
        // Without the permission nothing starts; the loop tries again after 10 s and logs this
        // error each time while tasks stay pending.
        if (!IsRunningAllowed())
        {
            logger.Error("Running of CalculationServer and CalculationNode is requested, but is not allowed (no permission). Stop!");
            return;
        }
        GetRunner().TryStartServerAndNode();
    }

    public string GetServerStatusString()
    {
        return GetRunner().GetServerStatusString();
    }

    public string GetNodeStatusString()
    {
        return GetRunner().GetNodeStatusString();
    }

    public void Stop()
    {
        lock (calculationServerNodeRunnerKeeper.ServiceRunningLockObject)
        {
            if (!calculationServerNodeRunnerKeeper.IsServiceRunning)
            {
                logger.Debug("Runner is not running.");
                return;
            }

            // Stop only signals the observer and returns; the observer stops the server and node
            // after its loop ends.
            calculationServerNodeRunnerKeeper.CancellationTokenSourceRunner.Cancel();
            calculationServerNodeRunnerKeeper.IsServiceRunning = false;
        }
    }

    private bool IsRunningAllowed()
    {
        return this.colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.ProductTemplateLocalCalculationAllowed);
    }

    private bool IsColibriInProcessCalculationForced()
    {
        // A missing or unparsable value counts as false; "true" in any letter case counts as true.
        if (!bool.TryParse(this.configurationManager.GetSetting("ForceColibriInProcessCalculation"), out var isForced))
        {
            return false;
        }

        return isForced;
    }
}

public class CalculationServerNodeRunnerKeeper
{
    internal bool IsServiceRunning { get; set; }
    internal CancellationTokenSource CancellationTokenSourceRunner = new();
    internal readonly LockObject ServiceRunningLockObject = new();
}

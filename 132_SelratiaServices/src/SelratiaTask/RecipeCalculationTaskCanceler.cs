/*
 * Polls the database every 10 seconds, and on each pass runs three stages in a fixed order. Tasks
 * in CancellationRequested are moved to Cancelling and passed by Oid to the caller's action.
 * Cancelling tasks whose TimeFinished is more than 5 minutes old are set to Cancelled. Local
 * Starting or Running tasks of the current user whose IssuerId is not this application lifetime's
 * id are set to Error with the EXPIRED text. An exception in a stage is logged, and the loop
 * carries on until the token is cancelled.
 */
namespace Selratia.Services.SelratiaTask;

using Selratia.Auth.Infrastructure.Extensions;

using D = Selratia.Domain;

/// <summary>
/// The WebClient supports cancelling a RecipeCalculationTask. A
/// RecipeCalculationTask is cancelled by setting its TaskStatus to
/// 'CancellationRequested'. RecipeCalculationTaskCanceler looks for these
/// tasks and tries to cancel them.
/// </summary>
public class RecipeCalculationTaskCanceler : D.Interfaces.Services.IRecipeCalculationTaskCanceller
{
    private readonly D.Interfaces.Services.IColibriLoggerSingleton log;
    private readonly D.Interfaces.Services.IApplicationLifetimeIdProvider applicationLifetimeIdProvider;
    private readonly D.Interfaces.Biz.IRecipeCalculationTaskLoadSaveService recipeCalculationTaskLoadSaveService;
    private readonly Framework.DependencyInjection.IObjectFactory objectFactory;

    /// <summary>
    /// Pause before every pass, including the first, so the first check runs one interval after the
    /// loop starts.
    /// </summary>
    private readonly TimeSpan dbPollInterval = TimeSpan.FromSeconds(10);
    /// <summary>
    /// Grace period a task stays in Cancelling, counted from its TimeFinished, before it is set to
    /// Cancelled.
    /// </summary>
    private readonly TimeSpan timeToSetTaskToStatusCancelled = TimeSpan.FromMinutes(5);

    public RecipeCalculationTaskCanceler(D.Interfaces.Services.IColibriLoggerSingleton log,
        D.Interfaces.Biz.IRecipeCalculationTaskLoadSaveService recipeCalculationTaskLoadSaveService,
        D.Interfaces.Services.IApplicationLifetimeIdProvider applicationLifetimeIdProvider,
        Framework.DependencyInjection.IObjectFactory objectFactory)
    {
        this.log = log;
        this.recipeCalculationTaskLoadSaveService = recipeCalculationTaskLoadSaveService;
        this.applicationLifetimeIdProvider = applicationLifetimeIdProvider;
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// The action receives the task's Oid and this token, and is invoked only after that task's
    /// status was saved as Cancelling.
    /// </summary>
    public async Task LookForCancelledTasksAsync(
        CancellationToken cancellationToken,
        Action<Guid, CancellationToken> action)
    {
        log.Debug("Start to look for task where cancellation is requested ...");

        while (true)
        {
            await Framework.Time.SleepService.WaitAsync(dbPollInterval, cancellationToken).ConfigureAwait(false);

            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }

            try
            {
                // The token is checked again between stages, so a shutdown does not start another
                // database round trip.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                await CheckCancellationRequestedTasksAsync(action, cancellationToken).ConfigureAwait(false);

                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                await CheckCancellingTasksAsync(cancellationToken).ConfigureAwait(false);
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                await CheckStartingRunningTasksToBeCancelledAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // An exception here ends only the current pass, skipping its remaining stages; the
                // loop then waits and polls again.
                this.log.Error("Exception while reading tasks! ", ex);
            }
        }

        this.log.Info("shutting down...");
    }

    /// <summary>
    /// A status change whose inner exception is a ColibriDbUpdateConcurrencyException is skipped
    /// without logging. Another writer changed the row first, and the next poll sees its new state.
    /// </summary>
    private async Task CheckCancellationRequestedTasksAsync(
        Action<Guid, CancellationToken> action,
        CancellationToken cancellationToken)
    {
        var tasks = await this.GetCancellationRequestedTasksAsync(cancellationToken).ConfigureAwait(false);

        foreach (var calculationTask in tasks)
        {
            try
            {
                await this.CheckCancellationRequestedTaskAsync(calculationTask, action, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // GetType() == matches only this exact type, and only as the inner exception, so a
                // derived type or an unwrapped concurrency exception is still logged as an error.
                var type = typeof(D.Exceptions.ColibriDbUpdateConcurrencyException);
                if (ex.InnerException?.GetType() == type)
                {
                    continue;
                }

                this.log.Error("Exception while reading task! ", ex);
            }
        }
    }

    /// <summary>
    /// Cancelling tasks are handled one by one, with the same concurrency-exception skip as the
    /// CancellationRequested stage.
    /// </summary>
    private async Task CheckCancellingTasksAsync(CancellationToken cancellationToken)
    {
        var tasks = await this.GetCancellingCalculationTasksAsync(cancellationToken).ConfigureAwait(false);

        foreach (var calculationTask in tasks)
        {
            try
            {
                await this.CheckCancellingTaskAsync(calculationTask, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                var type = typeof(D.Exceptions.ColibriDbUpdateConcurrencyException);
                if (ex.InnerException?.GetType() == type)
                {
                    continue;
                }

                this.log.Error("Exception while reading task! ", ex);
            }
        }
    }

    /// <summary>
    /// Unlike the other two stages, concurrency exceptions are not filtered here, so every failure
    /// is logged.
    /// </summary>
    private async Task CheckStartingRunningTasksToBeCancelledAsync(CancellationToken cancellationToken)
    {
        var tasks = await this.GetStartingRunningCalculationTasksAsync(cancellationToken).ConfigureAwait(false);

        foreach (var calculationTask in tasks)
        {
            try
            {
                await this.CheckIfTaskIsFromEarlierInstanceAsync(calculationTask, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception exc)
            {
                this.log.Error("Error during checking running tasks.", exc);
            }
        }
    }

    private async Task<IList<D.DbEntities.ColibriTasks.RecipeCalculationTask>> GetCancellationRequestedTasksAsync(CancellationToken cancellationToken)
    {
        return await this.recipeCalculationTaskLoadSaveService.LoadAsync(D.Constants.ColibriTaskStatus.CancellationRequested, cancellationToken).ConfigureAwait(false);
    }

    private async Task<IList<D.DbEntities.ColibriTasks.RecipeCalculationTask>> GetCancellingCalculationTasksAsync(CancellationToken cancellationToken)
    {
        return await this.recipeCalculationTaskLoadSaveService.LoadAsync(D.Constants.ColibriTaskStatus.Cancelling, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Loads both Starting and Running tasks in one call.
    /// </summary>
    private async Task<IList<D.DbEntities.ColibriTasks.RecipeCalculationTask>> GetStartingRunningCalculationTasksAsync(CancellationToken cancellationToken)
    {
        return await this.recipeCalculationTaskLoadSaveService.LoadAsync(
            [D.Constants.ColibriTaskStatus.Starting, D.Constants.ColibriTaskStatus.Running],
            cancellationToken).ConfigureAwait(false);
    }

    private async Task CheckCancellationRequestedTaskAsync(
        D.DbEntities.ColibriTasks.RecipeCalculationTask recipeCalculationTask,
        Action<Guid, CancellationToken> action,
        CancellationToken cancellationToken)
    {
        // Only a task still in CancellationRequested goes further; any other status returns
        // without touching the database or calling action.
        if (recipeCalculationTask.ColibriTaskStatus != D.Constants.ColibriTaskStatus.CancellationRequested)
        {
            return;
        }

        this.log.DebugFormat("Detected a task where cancellation is requested. We cancel task '{0}' ({1}).", recipeCalculationTask.Name, recipeCalculationTask.Oid);

        // The status is saved before action runs, so if this save throws, action is not called for
        // the task and the exception reaches the caller's catch.
        await this.recipeCalculationTaskLoadSaveService.SetTaskStatusCancellingAsync(recipeCalculationTask.Oid, cancellationToken).ConfigureAwait(false);

        action(recipeCalculationTask.Oid, cancellationToken);
    }

    private async Task CheckCancellingTaskAsync(
        D.DbEntities.ColibriTasks.RecipeCalculationTask recipeCalculationTask,
        CancellationToken cancellationToken)
    {
        // A missing TimeFinished becomes DateTime.MinValue, so the elapsed time is huge and the
        // task is set to Cancelled on the first pass.
        var timeFinished = recipeCalculationTask.TimeFinished ?? DateTime.MinValue;

        // Elapsed time is measured against DateTime.UtcNow; for example, TimeFinished 10:00 at
        // 10:04 gives 4 minutes, which waits, while at 10:06 it gives 6 minutes and the task is
        // set to Cancelled. Exactly 5 minutes still waits.
        if ((DateTime.UtcNow - timeFinished) <= this.timeToSetTaskToStatusCancelled)
        {
            return;
        }

        await this.recipeCalculationTaskLoadSaveService.SetTaskStatusCancelledAsync(recipeCalculationTask.Oid, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// A task is marked Error only if it passes all three filters: its TaskType is Local, its
    /// ColibriUser equals the current user, and its IssuerId is not this lifetime's id.
    /// </summary>
    private async Task CheckIfTaskIsFromEarlierInstanceAsync(
        D.DbEntities.ColibriTasks.RecipeCalculationTask recipeCalculationTask,
        CancellationToken cancellationToken)
    {
        if (recipeCalculationTask.TaskType != D.Constants.TaskType.Local)
        {
            return;
        }

        // String != is ordinal and case-sensitive; if both values are null they compare equal, and
        // the check goes on.
        if (recipeCalculationTask.ColibriUser != GetCurrentSelratiaUser())
        {
            return;
        }

        // An IssuerId that is null, empty or not a Guid fails TryParse, so such a task is treated
        // as coming from an earlier instance.
        if (Guid.TryParse(recipeCalculationTask.IssuerId, out var id)
            && id == applicationLifetimeIdProvider.GetAppLifetimeId())
        {
            return;
        }

        this.log.WarnFormat($"Detected a ProductTemplate RecipeCalculationTask from an earlier Selratia instance. This means Selratia was shutdown before this task was finished!");
        // Error status is saved with the localized EXPIRED literal as its message.
        await this.recipeCalculationTaskLoadSaveService.SetTaskStatusErrorAsync(
            recipeCalculationTask.Oid,
            Localization.Abstractions.LiteralsResx.EXPIRED,
            cancellationToken).ConfigureAwait(false);
        this.log.WarnFormat("Set task '{0}' ({1}) from user '{2}' and issuer '{3}' to status 'error' because is from an earlier Selratia instance.", recipeCalculationTask.Name, recipeCalculationTask.Oid, recipeCalculationTask.ColibriUser, recipeCalculationTask.IssuerId);
    }

    /// <summary>
    /// Called once for each local Starting or Running task, so the user is looked up through
    /// objectFactory every time rather than kept in a field.
    /// </summary>
    private string? GetCurrentSelratiaUser() => objectFactory.Create<D.Interfaces.Biz.AppState.IColibriClaimsPrincipalProvider>().ClaimsPrincipal.UserId();
}

/*
 * Polls the database every 10 seconds for tasks in Deleted status and removes any whose
 * TimeFinished is more than 12 hours old. A task in Deleted status with no TimeFinished is never
 * removed by this code. A failure on one task is logged and does not stop the rest. A failure in
 * the pass as a whole is logged as well, and polling continues until the token is cancelled.
 */
namespace Selratia.Services.SelratiaTask;

using D = Selratia.Domain;

/// <summary>
/// The WebClient supports deleting a RecipeCalculationTask. A
/// RecipeCalculationTask is deleted by setting its TaskStatus to
/// 'Deleted'. RecipeCalculationTaskDeleter looks for these
/// tasks and tries to delete them.
/// </summary>
public class RecipeCalculationTaskDeleter : D.Interfaces.Services.IRecipeCalculationTaskDeleter
{
    private readonly D.Interfaces.Services.IColibriLoggerSingleton log;
    private readonly D.Interfaces.Biz.IRecipeCalculationTaskLoadSaveService recipeCalculationTaskLoadSaveService;

    private readonly TimeSpan dbPollInterval = TimeSpan.FromSeconds(10);
    /// <summary>
    /// The check is strictly greater than; for example, a task finished at 00:00 is removed on the
    /// first poll after 12:00.
    /// </summary>
    private readonly TimeSpan timeToDelete = TimeSpan.FromHours(12);

    public RecipeCalculationTaskDeleter(
        D.Interfaces.Services.IColibriLoggerSingleton log,
        D.Interfaces.Biz.IRecipeCalculationTaskLoadSaveService recipeCalculationTaskLoadSaveService)
    {
        this.log = log;
        this.recipeCalculationTaskLoadSaveService = recipeCalculationTaskLoadSaveService;
    }

    public async Task LookForDeletedTasksAsync(CancellationToken cancellationToken)
    {
        log.Debug("Start to look for deleted tasks on the database ...");

        while (true)
        {
            await Framework.Time.SleepService.WaitAsync(dbPollInterval, cancellationToken).ConfigureAwait(false);

            // Cancellation is checked right after the wait, so no database read starts once
            // shutdown is requested.
            if (cancellationToken.IsCancellationRequested)
            {
                this.log.Info("shutting down...");
                break;
            }
            try
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    this.log.Info("shutting down...");
                    break;
                }

                await CheckDeletedTasksAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.log.Error("Exception while reading tasks! ", ex);
            }
        }
    }

    private async Task CheckDeletedTasksAsync(CancellationToken cancellationToken)
    {
        var tasks =
            await this.recipeCalculationTaskLoadSaveService.LoadAsync(D.Constants.ColibriTaskStatus.Deleted, cancellationToken).ConfigureAwait(false);

        foreach (var calculationTask in tasks)
        {
            try
            {
                await this.CheckDeletedTaskAsync(calculationTask, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Every exception is logged here, including concurrency exceptions, which the
                // canceler skips silently.
                this.log.Error("Exception while reading task! ", ex);
            }
        }
    }

    private async Task CheckDeletedTaskAsync(
        D.DbEntities.ColibriTasks.RecipeCalculationTask? task,
        CancellationToken cancellationToken)
    {
        // A null task, a status that is no longer Deleted, or a missing TimeFinished returns, and
        // the row stays in the database.
        if (task == null
            || task.ColibriTaskStatus != D.Constants.ColibriTaskStatus.Deleted
            || task.TimeFinished == null)
        {
            return;
        }

        var timeFinished = task.TimeFinished.Value;

        if ((DateTime.UtcNow - timeFinished) <= this.timeToDelete)
        {
            return;
        }

        // This is the only place where a row is physically removed; every earlier branch just
        // waits for a later poll.
        await this.recipeCalculationTaskLoadSaveService.DeleteTaskFromDbAsync(task.Oid, cancellationToken).ConfigureAwait(false);
    }
}

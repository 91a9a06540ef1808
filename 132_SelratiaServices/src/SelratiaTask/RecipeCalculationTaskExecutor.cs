/*
 * Polls every 2 seconds and takes at most one task per pass, the first in Created status. The task
 * is saved as Starting and filled in, then saved as Running. Filling in refreshes the calc server
 * groups and builds a batch request from the ProductTemplate. It then saves each preprocessing
 * answer and writes a task event for it, and sends the request through the queue client unless it
 * has no standards. A concurrency exception leaves the task for a later pass. Any other exception
 * marks the task Error and appends the message to its TaskLog.
 */
namespace Selratia.Services.SelratiaTask;

using Selratia.Domain.DbEntities.ColibriTasks;
using Domain.DbEntities.JobAggregate.JobRecipeCalculation;

using D = Selratia.Domain;

/// <summary>
/// This class
/// -- checks if there is a ProductTemplate:RecipeCalculationTask in the database 
///    with TaskStatus Created, and fills in the RecipeCalculationTask:
///    --- checks for which standards we already have a recipe in the
///        database that is up to date
///    --- for the other standards, it sends a request message (to the
///        appropriate spectral server)
/// -- saves results in the database
/// </summary>
public class RecipeCalculationTaskExecutor : D.Interfaces.Services.IRecipeCalculationTaskExecutor
{
    private readonly D.Interfaces.Services.IColibriLoggerSingleton log;
    private readonly D.Interfaces.Biz.IBatchRecipeCalcCreator batchRecipeCalcCalculator;
    private readonly D.Interfaces.Services.ICalcServerGroupUpdater calcServGroupUpdater;
    private readonly D.Interfaces.Biz.IRecipeCalculationTaskLoadSaveService recipeCalculationTaskLoadSaveService;

    private readonly D.Interfaces.Services.IMessageCreator<RecipeCalcRequest> recipeCalcRequestMessageCreator;

    /// <summary>
    /// Shorter than the canceler and deleter intervals, so new tasks start quickly; the rate is
    /// still capped at one task per interval.
    /// </summary>
    private readonly TimeSpan dbPollInterval = TimeSpan.FromSeconds(2);
    private readonly D.Interfaces.Services.ISearchAndCorrectTaskService searchAndCorrectTaskService;
    private readonly D.Interfaces.Services.IRecipeCalcAnswerSaver recipeCalcAnswerSaver;
    private readonly D.Interfaces.Services.IColibriTaskEventWriter selratiaTaskEventWriter;

    public RecipeCalculationTaskExecutor(
        D.Interfaces.Services.IColibriLoggerSingleton log,
        D.Interfaces.Biz.IBatchRecipeCalcCreator batchRecipeCalcCalculator,
        D.Interfaces.Services.IMessageCreator<RecipeCalcRequest> recipeCalcRequestMessageCreator,
        D.Interfaces.Biz.IRecipeCalculationTaskLoadSaveService recipeCalculationTaskLoadSaveService,
        D.Interfaces.Services.ICalcServerGroupUpdater calcServGroupUpdater,
        D.Interfaces.Services.ISearchAndCorrectTaskService searchAndCorrectTaskService,
        D.Interfaces.Services.IRecipeCalcAnswerSaver recipeCalcAnswerSaver,
        D.Interfaces.Services.IColibriTaskEventWriter selratiaTaskEventWriter)
    {
        this.log = log;
        this.batchRecipeCalcCalculator = batchRecipeCalcCalculator;
        this.recipeCalcRequestMessageCreator = recipeCalcRequestMessageCreator;
        this.recipeCalculationTaskLoadSaveService = recipeCalculationTaskLoadSaveService;
        this.calcServGroupUpdater = calcServGroupUpdater;
        this.searchAndCorrectTaskService = searchAndCorrectTaskService;
        this.recipeCalcAnswerSaver = recipeCalcAnswerSaver;
        this.selratiaTaskEventWriter = selratiaTaskEventWriter;
    }

    /// <summary>
    /// requestClient is only passed down to FillContentIntoMessageCollectionAsync, which sends a
    /// request only for tasks whose request still has standards.
    /// </summary>
    public async Task ReadTasksFromDbAsync(D.Interfaces.Services.IQueueClient requestClient, CancellationToken cancellationToken)
    {
        log.Debug("start reading tasks from database...");

        while (true)
        {
            await Framework.Time.SleepService.WaitAsync(dbPollInterval, cancellationToken).ConfigureAwait(false);

            if (cancellationToken.IsCancellationRequested)
            {
                log.Debug("Cancellation requested.");
                return;
            }

            RecipeCalculationTask? recipeCalculationTask = null;
            try
            {
                recipeCalculationTask = await this.recipeCalculationTaskLoadSaveService.GetFirstCreatedTaskAsync(cancellationToken).ConfigureAwait(false);

                if (recipeCalculationTask == null)
                {
                    continue;
                }

                // Starting is saved before any work begins. If this save throws a
                // ColibriDbUpdateConcurrencyException, the catch skips the task without setting it
                // to Error.
                recipeCalculationTask.Status = D.Constants.ColibriTaskStatus.Starting.Status;
                await this.recipeCalculationTaskLoadSaveService.SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);

                await this.FillInTaskAsync(requestClient, recipeCalculationTask, cancellationToken).ConfigureAwait(false);

                // Running is set only after FillInTaskAsync has returned; if it throws, the catch
                // sets the task to Error.
                recipeCalculationTask.Status = D.Constants.ColibriTaskStatus.Running.Status;
                await this.recipeCalculationTaskLoadSaveService.SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                try
                {
                    // Exact type match on the exception or its direct inner exception; a
                    // concurrency exception nested deeper is handled as an ordinary error.
                    if (e.GetType() == typeof(D.Exceptions.ColibriDbUpdateConcurrencyException)
                    || (e.InnerException != null && e.InnerException.GetType() == typeof(D.Exceptions.ColibriDbUpdateConcurrencyException)))
                    {
                        if (recipeCalculationTask == null)
                        {
                            log.Debug("ColibriDbUpdateConcurrencyException occurred, please try again later.");
                        }
                        else
                        {
                            log.DebugFormat("ColibriDbUpdateConcurrencyException occurred for task '{0}' ({1}), please try again later.", recipeCalculationTask.Name, recipeCalculationTask.Oid);
                        }

                        // The task is not marked Error here; this handler leaves its status as the
                        // database has it.
                        continue;
                    }

                    // e is concatenated via ToString(), so the stack trace goes into both the log
                    // and the TaskLog.
                    var error = "Exception while starting a Recipe Calculation Task! " + e + ";";
                    log.Error(error);

                    if (recipeCalculationTask == null)
                    {
                        continue;
                    }

                    recipeCalculationTask.Status = D.Constants.ColibriTaskStatus.Error.Status;
                    // += on a null TaskLog yields just the error text, since string concatenation
                    // treats null as empty.
                    recipeCalculationTask.TaskLog += error;
                    await this.recipeCalculationTaskLoadSaveService.SaveAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception x)
                {
                    log.Error("Exception while setting a Recipe Calculation Task to state 'Error'! " + x);
                }
            }

            recipeCalculationTask = null;
        }
    }

    private async Task FillInTaskAsync(D.Interfaces.Services.IQueueClient requestClient, RecipeCalculationTask recipeCalculationTask, CancellationToken cancellationToken)
    {
        // Server groups are refreshed on every task, before its request is built.
        await calcServGroupUpdater.UpdateGroupsAsync(cancellationToken).ConfigureAwait(false);
        var recipeCalcRequest = await this.CreateRecipeCalcRequestAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);

        var recipeCalcAnswers = await searchAndCorrectTaskService.SearchAndCorrectPreprocessingAsync(recipeCalcRequest, cancellationToken).ConfigureAwait(false);

        foreach (var recipeCalcAnswer in recipeCalcAnswers)
        {
            // Each answer gets its own try, so one failed save does not stop the others; the event
            // then records success false and the error text.
            bool successfullySavedRecipe = false;

            var errorMessage = "";
            var warningMessage = "";

            try
            {
                warningMessage = await this.recipeCalcAnswerSaver.SaveAnswerAsync(recipeCalcAnswer, cancellationToken).ConfigureAwait(false);
                successfullySavedRecipe = true;
            }
            catch (Exception e)
            {
                errorMessage = "Failed to save result: " + e;

                // A primary key violation is detected by matching the exception text. That answer
                // is skipped with a short log, and no task event is written for it.
                if (errorMessage.Contains("Violation") && errorMessage.Contains("PRIMARY KEY"))
                {
                    log.Error("Violation of PRIMARY KEY constraint: did not save this recipeCalcAnswer.");
                    continue;
                }

                log.Error(errorMessage);
            }

            // This call is outside the try. If it throws, the remaining answers are skipped, and
            // the outer loop sets the task to Error.
            await selratiaTaskEventWriter.WriteColibriTaskEventAsync(recipeCalcAnswer, successfullySavedRecipe, errorMessage, warningMessage, cancellationToken).ConfigureAwait(false);
        }

        // Standards is checked after preprocessing has run on the request. When it has no entries,
        // no message is sent and the task still goes to Running.
        if (recipeCalcRequest.Standards.Count == 0)
        {
            return;
        }

        await this.recipeCalcRequestMessageCreator.FillContentIntoMessageCollectionAsync(requestClient, recipeCalcRequest, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds the batch request from the task's ProductTemplate and attaches a new result to the
    /// task. That result is saved with the Running status in ReadTasksFromDbAsync.
    /// </summary>
    private async Task<RecipeCalcRequest> CreateRecipeCalcRequestAsync(RecipeCalculationTask recipeCalculationTask, CancellationToken cancellationToken)
    {
        var recipeCalcRequest = await batchRecipeCalcCalculator.CreateBatchRequestAsync(recipeCalculationTask.ProductTemplate, cancellationToken).ConfigureAwait(false);

        // ExpectedNumEvents is the ProductTemplate's NumStandards, and the time estimate starts at
        // zero.
        recipeCalculationTask.RecipeCalculationTaskResult = new RecipeCalculationTaskResult()
        {
            ExpectedNumEvents = recipeCalcRequest.ProductTemplate.NumStandards,
            RecipeCalculationTimeEstimate = TimeSpan.Zero,
        };

        // The request carries the task's Oid and its ColibriUser as Issuer, so whatever handles it
        // can tell which task and user it belongs to.
        recipeCalcRequest.ColibriTaskOid = recipeCalculationTask.Oid;
        recipeCalcRequest.Issuer = recipeCalculationTask.ColibriUser;

        return recipeCalcRequest;
    }
}

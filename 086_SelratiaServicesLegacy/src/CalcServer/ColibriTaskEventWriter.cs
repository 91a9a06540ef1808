/*
 * Builds a completion event from a recipe calculation answer, marks it as an error when the recipe
 * could not be saved, appends the warning and error text, and persists it through the
 * completed-event repository. WriteColibriTaskEventAsync runs these steps in a fixed order: create
 * the event, adjust its messages and status, save it, then log it. A failed save is logged and not
 * rethrown, so the caller continues and the debug log line is still written.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcServer
{
    public class ColibriTaskEventWriter : IColibriTaskEventWriter
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IRecipeCalcCompletedRepository recipeCalcCompletedRepository;

        public ColibriTaskEventWriter(IColibriLoggerSingleton logger,
                                      IRecipeCalcCompletedRepository recipeCalcCompletedRepository)
        {
            this.logger = logger;
            this.recipeCalcCompletedRepository = recipeCalcCompletedRepository;
        }

        public async Task WriteColibriTaskEventAsync(RecipeCalcAnswer recipeCalcAnswer,
                                                     bool successfullySavedRecipe,
                                                     string errorMessage,
                                                     string warningMessage,
                                                     CancellationToken cancellationToken)
        {
            // The event starts with the status and completion info reported by the calculation
            // itself.
            RecipeCalcCompleted colibriTaskEvent = CreateEvent(recipeCalcAnswer);

            // The warning is appended to any existing text whether or not the save succeeded.
            // String concatenation treats null as empty, so a null warning leaves the text
            // unchanged.
            colibriTaskEvent.EventInfo.WarningMessage += warningMessage;

            if (!successfullySavedRecipe)
            {
                // A failed save overrides whatever status the calculator reported, so LogAnswer
                // below takes its non-Ok branch.
                colibriTaskEvent.RecipeCalcStatus = RecipeCalcStatus.Error;
                colibriTaskEvent.EventInfo.ErrorMessage += errorMessage;
            }

            // Exceptions from the repository stop here. The event is then not persisted, but the
            // method still completes normally.
            try
            {
                await recipeCalcCompletedRepository.SaveAsync(colibriTaskEvent, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // The recipe name comes from the first intermediate result, or the placeholder
                // text when the list is empty.
                logger.Error(
                    $"Could not find RecipeCalculationTask. It seems that the task (taskOid={recipeCalcAnswer.ColibriTaskOid}) has been deleted! The recipe has not been saved (RecipeName={(recipeCalcAnswer.IntermediateResults.Count == 0 ? "-no-recipe-found-" : recipeCalcAnswer.IntermediateResults[0].Name)})");
            }

            // Logging uses the event's final status, which may have been changed to Error above.
            LogAnswer(recipeCalcAnswer, colibriTaskEvent);
        }

        /// <summary>
        /// Stamps a UTC creation time and copies the task Oid, status and completion info from the
        /// answer.
        /// </summary>
        private static RecipeCalcCompleted CreateEvent(RecipeCalcAnswer recipeCalcAnswer)
        {
            RecipeCalcCompleted newColibriTaskEvent = new RecipeCalcCompleted
            {
                CreationTime = DateTime.UtcNow,
                EventInfo = recipeCalcAnswer.CalcCompletedInfo,
                ColibriTaskOid = recipeCalcAnswer.ColibriTaskOid,
                RecipeCalcStatus = recipeCalcAnswer.RecipeCalcStatus
            };
            return newColibriTaskEvent;
        }

        private void LogAnswer(RecipeCalcAnswer recipeCalcAnswer, RecipeCalcCompleted colibriTaskEvent)
        {
            // On Ok, the answer name and result count are logged. Any other status logs only the
            // status enum.
            if (colibriTaskEvent.RecipeCalcStatus == RecipeCalcStatus.Ok)
            {
                logger.DebugFormat("Saving answer '{0}' with {1} results.", recipeCalcAnswer.Name, recipeCalcAnswer.IntermediateResults.Count);
            }
            else
            {
                logger.DebugFormat("Status '{0}' for this answer.", colibriTaskEvent.RecipeCalcStatus.StatusEnum);
            }
        }
    }
}

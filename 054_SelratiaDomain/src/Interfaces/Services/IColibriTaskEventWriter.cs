/*
 * Declares an asynchronous write of a task event built from a recipe calculation answer, a
 * save-success flag, and error and warning texts.
 */
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;

namespace Selratia.Domain.Interfaces.Services;

public interface IColibriTaskEventWriter
{
    Task WriteColibriTaskEventAsync(
        RecipeCalcAnswer recipeCalcAnswer,
        bool successfullySavedRecipe,
        string errorMessage,
        string warningMessage,
        CancellationToken cancellationToken);
}

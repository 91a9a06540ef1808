/*
 * Declares asynchronous preprocessing that turns one RecipeCalcRequest into a list of
 * RecipeCalcAnswer objects.
 */
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface ISearchAndCorrectTaskService
{
    Task<List<RecipeCalcAnswer>> SearchAndCorrectPreprocessingAsync(
        RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken);
}

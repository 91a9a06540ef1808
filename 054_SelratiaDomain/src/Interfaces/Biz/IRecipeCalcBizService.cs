/*
 * Declares four asynchronous steps that each take a RecipeCalcRequest and return no value, so any
 * effect lands on the request: ingredient prices, visibilities, conc factors and
 * ingredient-combination exclude lists.
 */
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;

namespace Selratia.Domain.Interfaces.Biz;

public interface IRecipeCalcBizService
{
    Task AddIngredientPricesAsync(RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken);
    Task AddVisibilitiesAsync(RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken);
    Task AddConcFactorsAsync(RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken);
    Task AddIngredientCombiExcludeListsAsync(RecipeCalcRequest recipeCalcRequest, CancellationToken cancellationToken);
}

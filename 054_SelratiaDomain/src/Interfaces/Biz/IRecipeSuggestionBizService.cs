/*
 * Declares one asynchronous combinatorics calculation that returns CombinatoricsOutputData. It
 * takes a colormatch template result, an initial sample, a standard and a substrate, a recipe
 * limit, a zero-amount flag, a delta type, a name prefix and a save-path schema override.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Tuples;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using CombinatoricsOutputData = Selratia.Domain.Tuples.CombinatoricsOutputData;

namespace Selratia.Domain.Interfaces.Biz;

public interface IRecipeSuggestionBizService
{
    Task<CombinatoricsOutputData> DoCombinatoricsCalculationsAsync(
        Result colormatchTemplate,
        Sample initialPhysicalSample,
        Standard standard,
        Substrate substrate,
        int maxNumRecipes,
        bool keepZeroAmountIngredients,
        DELTA_TYPE deltaTypeEnum,
        string recipeNamePrefix,
        string recipeSavePathSchemaOverride,
        CancellationToken cancellationToken);
}

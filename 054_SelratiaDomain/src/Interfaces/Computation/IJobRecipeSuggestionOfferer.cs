/*
 * Declares one asynchronous combinatorics calculation over target and physical measurements,
 * substrate, a template recipe and a colorant set. Flags and strings choose zero-amount ingredient
 * handling, delta type, a recipe name prefix and a save-path schema override.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Tuples;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Computation;

public interface IJobRecipeSuggestionOfferer
{
    Task<CombinatoricsOutputData> DoCombinatoricsCalculationsAsync(
        JobMeasurement target,
        JobMeasurement physical,
        JobSubstrate jobSubstrate,
        JobMeasurementRecipe template,
        ColorantSet colorantSet,
        bool keepZeroAmountIngredients,
        DELTA_TYPE deltaType,
        string recipeNamePrefix,
        string recipeSavePathSchemaOverride,
        CancellationToken cancellationToken);
}

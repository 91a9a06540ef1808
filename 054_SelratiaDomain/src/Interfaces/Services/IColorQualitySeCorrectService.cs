/*
 * Declares a recipe correction step and the mapping of its output. Correct takes a job oid, target
 * and physical measurements, a substrate oid, a recipe and a light, and returns a
 * RecipeCorrectionResponseDto for the mapper to consume.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Produce.Cq.Entities.Result.Parameters;
using Selratia.ScientificEngine.WebAPI.Contracts;

namespace Selratia.Domain.Interfaces.Services;

public interface IColorQualitySeCorrectService
{
    Task<RecipeCorrectionResponseDto> Correct(
        Guid jobOid,
        JobMeasurement target,
        JobMeasurement physical,
        Guid substrateOid,
        JobMeasurementRecipe recipe,
        CQLight light,
        CancellationToken ct);

    /// <summary>
    /// Turns a correction response, together with a Result, spectrum condition, colorant set and
    /// ingredient prices, into a list of IntermediateResult.
    /// </summary>
    List<IntermediateResult> MapCorrectionResultToIntermediateResults(
        RecipeCorrectionResponseDto
            correctionResponseDto,
        Result result,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price>
            ingredientPrices);
}

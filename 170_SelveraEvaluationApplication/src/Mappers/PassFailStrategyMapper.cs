/*
 * Gives the display label for a pass/fail strategy. Any value other than the two known ones throws
 * ArgumentOutOfRangeException, so a new enum member needs a label here.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Mappers;

public static class PassFailStrategyMapper
{
    public static string ToDisplayText(PassFailStrategyEnum passFailStrategy)
        => passFailStrategy switch
        {
            PassFailStrategyEnum.OnlyConsiderLastBatch => "Only consider last batch",
            PassFailStrategyEnum.ConsiderAllBatches => "Consider all batches",
            _ => throw new ArgumentOutOfRangeException(nameof(passFailStrategy), passFailStrategy, null)
        };
}

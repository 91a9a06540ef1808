/*
 * Batch correction modes; NoStrategy has no explicit value, so it takes 3.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Enum;

public enum BatchCorrectionStrategy
{
    MinimalAdditionNoBinder = 0,
    MinimalAdditionWithBinder = 1,
    TargetTotalAmount = 2,
    NoStrategy,
}

/*
 * Immutable record of binder and colorant fixed, lower and upper values, their limit counts, a
 * min/max unit with its base amount, and a correction-enforcement flag.
 */
using Selratia.Produce.Cq.Entities.Result.Enums;
namespace Selratia.Produce.Cq.Entities.Result.Parameters
{
    public record CQSumLimits(
        double BinderFix,
        double BinderLower,
        double BinderUpper,
        double ColorantsFix,
        double ColorantsLower,
        double ColorantsUpper,
        CQPigmentOptimizationModeEnum NumberOfBinderLimits,
        CQPigmentOptimizationModeEnum NumberOfColorantLimits,
        bool EnforceConstraintsInCorrection,
        CQMinMaxUnitEnum MinMaxUnit,
        double MinMaxBaseAmount);
}

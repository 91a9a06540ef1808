/*
 * Sorts a limit identifier into its job limit group: spot-colour tone values, process-colour
 * solids or process-colour tone values. Every other identifier falls into All.
 */
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Constants.Attributes;

public static class AttributeToJobLimitGroupMap
{
    /// <summary>
    /// Checks run in order and the first match wins. The lists share no identifier, so their order
    /// does not change the result. Example: DeltaDensityIsoE returns SolidsProcessColors, and
    /// DeltaE2000ForPrintingSpotColors returns ToneValueSpotColors.
    /// </summary>
    public static JobLimitGroupType GetGroupType(LimitIdentifier limitIdentifier)
    {
        Check.ArgumentNullCheck(limitIdentifier, nameof(limitIdentifier), nameof(GetGroupType));

        if (limitIdentifier == LimitIdentifier.SpotColorToneValue
            || limitIdentifier == LimitIdentifier.SpotColorToneValueIncrease
            || limitIdentifier == LimitIdentifier.DeltaSpotColorToneValue
            || limitIdentifier == LimitIdentifier.DeltaE2000ForPrintingSpotColors)
        {
            return JobLimitGroupType.ToneValueSpotColors;
        }

        if (limitIdentifier == LimitIdentifier.Density
            || limitIdentifier == LimitIdentifier.DensityIsoE
            || limitIdentifier == LimitIdentifier.DensityIsoT
            || limitIdentifier == LimitIdentifier.DeltaDensity
            || limitIdentifier == LimitIdentifier.DeltaDensityDin
            || limitIdentifier == LimitIdentifier.DeltaDensityIsoE
            || limitIdentifier == LimitIdentifier.DeltaDensityIsoT
            || limitIdentifier == LimitIdentifier.DeltaDensityLambdaMax)
        {
            return JobLimitGroupType.SolidsProcessColors;
        }

        if (limitIdentifier == LimitIdentifier.ToneValueIncrease
            || limitIdentifier == LimitIdentifier.DeltaToneValueIncrease
            || limitIdentifier == LimitIdentifier.ToneSpread
            || limitIdentifier == LimitIdentifier.MidToneSpread)
        {
            return JobLimitGroupType.ToneValueProcessColors;
        }

        // Any identifier not listed above, including newly added ones, lands in All.
        return JobLimitGroupType.All;
    }
}

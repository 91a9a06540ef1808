/*
 * Maps single-value measurement attribute types to the attribute type that holds their average. It
 * also answers whether such an average exists at all. The table is a fixed static dictionary, so
 * the set of averaged kinds changes only by editing it.
 */
using Selratia.Domain.Constants.Attributes;
using System;
using System.Collections.Generic;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Constants.Attributes;

public static class AttributeAverageMap
{
    /// <summary>
    /// Keys are single-value kinds and values the matching average kinds. No average kind is itself
    /// a key, so GetAverageType(AttributeType.AverageGloss) throws rather than returning itself.
    /// </summary>
    private static readonly Dictionary<AttributeType, AttributeType> Map = new()
    {
        {AttributeType.DeltaE, AttributeType.AverageMeasurementDeltaE},
        {AttributeType.DeltaECmc, AttributeType.AverageDeltaECmc},
        {AttributeType.DeltaE94DeltaE, AttributeType.AverageDeltaE94DeltaE},
        {AttributeType.DeltaE2000DeltaE, AttributeType.AverageDeltaE2000DeltaE},
        {AttributeType.DeltaEHunterDeltaE, AttributeType.AverageDeltaEHunterDeltaE},

        {AttributeType.DeltaEFmc2, AttributeType.AverageDeltaEFmc2},
        {AttributeType.DeltaL, AttributeType.AverageDeltaL},
        {AttributeType.DeltaA, AttributeType.AverageDeltaA},
        {AttributeType.DeltaB, AttributeType.AverageDeltaB},
        {AttributeType.DeltaC, AttributeType.AverageDeltaC},
        {AttributeType.DeltaH, AttributeType.AverageDeltaH},
        {AttributeType.DeltaX, AttributeType.AverageDeltaX},
        {AttributeType.DeltaY, AttributeType.AverageDeltaY},
        {AttributeType.DeltaZ, AttributeType.AverageDeltaZ},
        {AttributeType.DeltaDin6175Part1, AttributeType.AverageDeltaDin6175Part1},
        {AttributeType.DeltaDin6175Part2, AttributeType.AverageDeltaDin6175Part2},
        {AttributeType.Gloss, AttributeType.AverageGloss},

        {AttributeType.ToneValueIncrease, AttributeType.AverageToneValueIncrease},
        {AttributeType.DeltaDensityIsoE, AttributeType.AverageDeltaDensityIsoE},
        {AttributeType.SpotColorToneValueIncrease, AttributeType.AverageSpotColorToneValueIncrease},
        {AttributeType.DeltaSpotColorToneValue, AttributeType.AverageDeltaSpotColorToneValue},
        {AttributeType.MidToneSpread, AttributeType.AverageMidToneSpread},
        {AttributeType.ToneSpread, AttributeType.AverageToneSpread},

        {AttributeType.DensityStatusEValue, AttributeType.AverageDensityStatusEValue},
        {AttributeType.BrillianceIndex, AttributeType.AverageBrillianceIndex},
        {AttributeType.DeltaBrillianceIndex, AttributeType.AverageDeltaBrillianceIndex},
    };

    /// <summary>
    /// Throws for any kind without an entry; use HasAverageKind first when the kind may not be
    /// averaged. Example: Gloss returns AverageGloss, and DeltaE returns AverageMeasurementDeltaE.
    /// </summary>
    public static AttributeType GetAverageType(AttributeType attributeType)
    {
        Check.ArgumentNullCheck(attributeType, nameof(attributeType), nameof(GetAverageType));

        if (!Map.TryGetValue(attributeType, out var averageType))
        {
            throw new Exception($"Could not find average for {attributeType}.");
        }

        return averageType;
    }

    public static bool HasAverageKind(AttributeType attributeType)
    {
        Check.ArgumentNullCheck(attributeType, nameof(attributeType), nameof(HasAverageKind));

        // Returns false, instead of throwing, for every kind that GetAverageType would reject.
        return Map.ContainsKey(attributeType);
    }
}

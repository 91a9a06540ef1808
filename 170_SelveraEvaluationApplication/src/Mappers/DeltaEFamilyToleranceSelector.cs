using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Mappers;

/// <summary>
/// Resolves the key ΔE-family tolerance limit configuration for a measurement's illuminant/observer, independently
/// of the attribute recipe requested on the measurement: the limit gates the overall result and triggers
/// re-measurements. Exactly one ΔE-family configuration (per CIE illuminant group) is expected per tolerance; the
/// ranking only guards against duplicate configurations.
/// </summary>
public static class DeltaEFamilyToleranceSelector
{
    /// <summary>
    /// Earlier entries win when several key configurations remain, because the array index is the
    /// sort key. Reordering this array changes which limit gates the overall result.
    /// </summary>
    private static readonly Guid[] PriorityOrder =
    {
        AttributeTypeCore.DeltaE2000DeltaE.AttributeOid,
        AttributeTypeCore.DeltaECmc.AttributeOid,
        AttributeTypeCore.DeltaE94DeltaE.AttributeOid,
        AttributeTypeCore.DeltaE.AttributeOid
    };

    /// <summary>
    /// Selects the key ΔE-family limit configuration for <paramref name="illuminantObserver"/>. Throws when the
    /// tolerance defines no ΔE-family limit for the illuminant/observer (nothing to judge by), and when several
    /// configurations exist of which none is marked as key attribute for the job result.
    /// </summary>
    public static ToleranceIlluminantLimitConfiguration SelectKeyConfiguration(
        IReadOnlyList<ToleranceIlluminantLimit> tolerances, IlluminantObserverEnum illuminantObserver)
    {
        // Only ΔE-family configurations pass this filter. They are gathered
        // from every tolerance entry for this illuminant/observer, not just the first match.
        var configurations = tolerances
            .Where(il => il.IlluminantObserver == illuminantObserver)
            .SelectMany(il => il.LimitConfigurations)
            .Where(c => Array.IndexOf(PriorityOrder, c.LimitAttributeType) >= 0)
            .ToList();

        // No matches throws and a single match is returned as is. With several, the key-flagged one
        // wins; among several key-flagged, the earliest in PriorityOrder (OrderBy is stable).
        return configurations.Count switch
        {
            0 => throw new InvalidOperationException(
                $"No ΔE-family tolerance limit for illuminant/observer '{illuminantObserver}'."),
            1 => configurations[0],
            _ => configurations.Where(c => c.KeyAttributeForJobResult).ToList() switch
            {
                [] => throw new InvalidOperationException(
                    $"Multiple ΔE-family tolerance limits configured for illuminant/observer '{illuminantObserver}'; exactly one is required."),
                [var single] => single,
                var keyConfigurations => keyConfigurations
                    .OrderBy(c => Array.IndexOf(PriorityOrder, c.LimitAttributeType))
                    .First()
            }
        };
    }
}

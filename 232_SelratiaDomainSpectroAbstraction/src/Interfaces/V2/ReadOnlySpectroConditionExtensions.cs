/*
 * Shortcuts that pass a condition's cutoff or instrument id to lookup methods on FilterType,
 * FilterCutoffType and InstrumentType. The null-conditional access means a null condition passes
 * null to those lookups instead of throwing here.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2;

public static class ReadOnlySpectroConditionExtensions
{
    public static FilterType GetFilterTypeByCode(this IReadOnlySpectroCondition readOnlySpectroCondition)
    {
        return FilterType.GetFilterTypeByCode(readOnlySpectroCondition?.Cutoff);
    }

    public static FilterCutoffType FromCutoffOrNull(this IReadOnlySpectroCondition readOnlySpectroCondition)
    {
        return FilterCutoffType.FromCutoffOrNull(readOnlySpectroCondition?.Cutoff);
    }

    public static InstrumentType FromIdOrDefault(this IReadOnlySpectroCondition readOnlySpectroCondition)
    {
        return InstrumentType.FromIdOrDefault(readOnlySpectroCondition?.InstrumentId);
    }
}

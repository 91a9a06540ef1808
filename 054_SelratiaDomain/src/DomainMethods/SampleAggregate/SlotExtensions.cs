/*
 * Decides whether a slot can hold a given spectrum condition by comparing it with the slot's own
 * condition. It compares either geometry alone or the full warning level, where only LEVEL_0
 * counts as a match. A null condition never fits.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.Domain.DomainMethods.SampleAggregate
{
    public static class SlotExtensions
    {
        public static bool IsCompatibleGeometryType(this IReadonlySlot slot, IReadonlyCommonSpectrumConditionWithOid? spectrumCondition)
        {
            if (spectrumCondition == null)  return false;

            // The passed condition's geometry is asked whether it is compatible to the slot's, so
            // the direction of the test follows IsCompatibleTo.
            return spectrumCondition.GetSpecularGeometryType().GetGeometryType().IsCompatibleTo(slot.GetSpectrumCondition().GetSpecularGeometryType().GetGeometryType());
        }

        public static bool Contains(this IReadonlySlot slot, IReadonlyCommonSpectrumConditionWithOid? spectrumCondition, IInstrumentTypeService instrumentTypeService)
        {
            if (spectrumCondition == null) return false;

            // Passing false allows only an exact geometry match, whereas ContainsCompatible also
            // accepts compatible geometries.
            var warningLevel = slot.GetSpectrumCondition().GetSpectrumConditionsWarningLevel(spectrumCondition, instrumentTypeService, false);
            return warningLevel == Domain.Constants.SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0;
        }
        public static bool ContainsCompatible(this IReadonlySlot slot, IReadonlyCommonSpectrumConditionWithOid? spectrumConditions, IInstrumentTypeService instrumentTypeService)
        {
            if (spectrumConditions == null) return false;

            var warningLevel = slot.GetSpectrumCondition().GetSpectrumConditionsWarningLevel(spectrumConditions, instrumentTypeService);
            return warningLevel == Domain.Constants.SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0;
        }
    }
}

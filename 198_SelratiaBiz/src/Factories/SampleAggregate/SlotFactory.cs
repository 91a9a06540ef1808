/*
 * Creates Slot entities, each holding one SpectrumCondition built by ISpectrumConditionFactory.
 * The three convenience creators set every condition dimension to its wildcard, except the one
 * they are for; they create active slots with sort order 0. Copy duplicates the slot's condition
 * through the factory instead of sharing it.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Factories.SampleAggregate;

public class SlotFactory : EntityFactoryBase<Slot>, ISlotFactory
{
    private readonly ISpectrumConditionFactory spectrumConditionFactory;

    public SlotFactory(ISpectrumConditionFactory spectrumConditionFactory)
    {
        this.spectrumConditionFactory = spectrumConditionFactory;
    }

    /// <summary>
    /// Every dimension is a wildcard, with empty strings, a null value, 0 and an unknown bandpass
    /// state, and the slot gets no name.
    /// </summary>
    public Slot CreateSlotForGeometrySpecularInstrument()
    {
        SpectrumCondition spectrumCondition = spectrumConditionFactory.Create(SpectrumFormat.Wildcard, GeometryType.Wildcard, SpecularType.Wildcard, SpectrumOriginType.Wildcard,
            InstrumentType.Wildcard, string.Empty, string.Empty, FilterType.Wildcard, null, 0, BandpassCorrectedState.Unknown);
        return Create(spectrumCondition, null, true, 0);
    }

    /// <summary>
    /// Geometry and specular type both come from the one SpecularGeometryType, whose DisplayName
    /// becomes the slot name.
    /// </summary>
    public Slot CreateSlotForGeometry(SpecularGeometryType specularGeometryType)
    {
        SpectrumCondition spectrumCondition = spectrumConditionFactory.Create(SpectrumFormat.Wildcard, specularGeometryType.GetGeometryType(), specularGeometryType.GetSpecularType(),
            SpectrumOriginType.Wildcard, InstrumentType.Wildcard, string.Empty, string.Empty, FilterType.Wildcard, null, 0, BandpassCorrectedState.Unknown);
        return Create(spectrumCondition, specularGeometryType.DisplayName, true, 0);
    }

    public Slot CreateSlotForInstrumentType(InstrumentType instrumentType)
    {
        SpectrumCondition spectrumCondition = spectrumConditionFactory.Create(SpectrumFormat.Wildcard, GeometryType.Wildcard, SpecularType.Wildcard, SpectrumOriginType.Wildcard, instrumentType, string.Empty,
            string.Empty, FilterType.Wildcard, null, 0, BandpassCorrectedState.Unknown);

        // A null instrumentType names the slot with the wildcard's InstrumentId; a non-null one
        // uses its own id.
        return Create(spectrumCondition, instrumentType?.InstrumentId ?? InstrumentType.Wildcard.InstrumentId, true, 0);
    }

    /// <summary>
    /// Every other creator ends here. The condition is attached as passed, without copying.
    /// </summary>
    public Slot Create(SpectrumCondition newSpectrumCondition, string name, bool active, int sortOrder)
    {
        Slot slot = Create();
        slot.SetSpectrumCondition(newSpectrumCondition);
        slot.Name = name;
        slot.Active = active;
        slot.SortOrder = sortOrder;
        return slot;
    }

    /// <summary>
    /// A null slot throws on the SpectrumCondition access. A missing SortOrder becomes 0 and a
    /// missing Active becomes false, so the copy always has concrete values for both.
    /// </summary>
    public Slot Copy(Slot slot)
    {
        SpectrumCondition spectrumCondition = spectrumConditionFactory.Copy(slot.SpectrumCondition);
        int sortOrder = slot.SortOrder ?? 0;
        bool active = slot.Active ?? false;
        return Create(spectrumCondition, slot.Name, active, sortOrder);
    }
}

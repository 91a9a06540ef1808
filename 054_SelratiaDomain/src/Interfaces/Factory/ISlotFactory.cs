/*
 * Produces Slot entities from a spectrum condition, name, active flag and sort order, or copies
 * one. It also makes preset slots for a specular-geometry instrument, for an instrument type or
 * for a specular geometry.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISlotFactory : IEntityFactoryBase<Slot>
{
    Slot Create(SpectrumCondition newSpectrumCondition, string name, bool active, int sortOrder);
    Slot Copy(Slot slot);

    Slot CreateSlotForGeometrySpecularInstrument();

    Slot CreateSlotForInstrumentType(InstrumentType instrumentType);

    Slot CreateSlotForGeometry(SpecularGeometryType specularGeometryType);
}

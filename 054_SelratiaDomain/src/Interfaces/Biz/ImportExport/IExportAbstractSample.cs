/*
 * Read-only export view of a sample: identity, CIE L, a and b values, creation date, type and
 * measurements. One GetCompatibleSpectrumMeas overload returns every measurement compatible with a
 * slot. The other returns a single measurement for a preferred instrument type and also needs a
 * slot factory.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportAbstractSample
{
    Guid Oid { get; }
    string Name { get; }
    string Id { get; }
    double CieL { get; }
    double CieA { get; }
    double CieB { get; }
    DateTime CreationDate { get; }
    SampleType SampleType { get; }

    IReadOnlyCollection<IExportMeasurement> Measurements { get; }

    IReadOnlyCollection<IExportMeasurement> GetCompatibleSpectrumMeas(IExportSlot slot, IInstrumentTypeService instrumentTypeService);
    IExportMeasurement GetCompatibleSpectrumMeas(IExportSlot slot, IExportInstrumentType preferredInstrumentType, IInstrumentTypeService instrumentTypeService,
        ISlotFactory slotFactory);
}

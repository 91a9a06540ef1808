/*
 * Export view of a spectrum's conditions: geometry, instrument supplier, type id and serial
 * number, format, filter, spectrum type, aperture, an optional cut-off and bandpass correction
 * state. It also gives access to the underlying read-only condition.
 */
using System;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportSpectrumCondition
{
    Guid Oid { get; }
    SpecularGeometryType SpecularGeometryType { get; }
    string InstrumentSupplier { get; }
    string InstrumentTypeId { get; }
    string InstrumentSerialNumber { get; }
    SpectrumFormat SpectrumFormat { get; }
    FilterType FilterType { get; }
    SpectrumType SpectrumType { get; }
    string Aperture { get; }
    int? CutOff { get; }
    BandpassCorrectedState BandpassCorrected { get; }

    IReadonlyCommonSpectrumConditionWithOid GetReadonlySpectrumCondition();
}

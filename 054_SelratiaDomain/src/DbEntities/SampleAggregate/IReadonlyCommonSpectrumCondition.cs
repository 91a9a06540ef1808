/*
 * Read-only description of a spectrum's conditions. It covers spectrum type, specular geometry,
 * format and origin, and the instrument's supplier, type and serial number. It also gives the
 * aperture, a cut-off, the combined filter type and the bandpass correction state. GetCutOff alone
 * returns a nullable value.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.SampleAggregate;

public interface IReadonlyCommonSpectrumCondition
{
    SpectrumType GetSpectrumTypeOfMode();

    SpecularGeometryType GetSpecularGeometryType();

    SpectrumFormat GetSpectrumFormat();

    SpectrumOriginType GetSpectrumOriginType();

    string GetInstrumentSupplier();

    InstrumentType GetInstrumentType();

    string GetInstrumentSerialNumber();

    string GetAperture();

    int? GetCutOff();

    FilterTypeCombined GetFilterTypeCombined();

    BandpassCorrectedState GetBandpassCorrectedState();
}

/*
 * Produces SpectrumCondition entities holding spectrum format, geometry, origin, instrument,
 * serial number, aperture, filter and cutoffs. Conditions can be built from fields, cloned or
 * copied, converted to and from IFactsCondition, or created as wildcards from spectral data or a
 * format.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISpectrumConditionFactory : IEntityFactoryBase<SpectrumCondition>
{
    SpectrumCondition Clone(IReadonlyCommonSpectrumCondition spectrumConditionPoco);

    /// <summary>
    /// Shortest field overload, with no filter or filter cutoff arguments. uvCutoff and the
    /// bandpass state are nullable.
    /// </summary>
    SpectrumCondition Create(
        SpectrumFormat spectrumFormat,
        SpecularGeometryType specularGeometryType,
        SpectrumOriginType origin,
        InstrumentType instrument,
        string serialNumber,
        string aperture,
        int? uvCutoff,
        BandpassCorrectedState? bandpassCorrectedState);

    SpectrumCondition Create(
        SpectrumFormat spectrumFormat,
        SpecularGeometryType specularGeometryType,
        SpectrumOriginType origin,
        InstrumentType instrument,
        string serialNumber,
        string aperture,
        FilterType filter,
        FilterCutoffType filterCutoff,
        int? uvCutoff,
        BandpassCorrectedState? bandpassCorrectedState);

    /// <summary>
    /// Takes GeometryType and SpecularType separately, where the other two field overloads take one
    /// combined SpecularGeometryType.
    /// </summary>
    SpectrumCondition Create(
        SpectrumFormat spectrumFormat,
        GeometryType geometry,
        SpecularType specularType,
        SpectrumOriginType origin,
        InstrumentType instrument,
        string serialNumber,
        string aperture,
        FilterType filter,
        FilterCutoffType filterCutoff,
        int? uvCutoff,
        BandpassCorrectedState? bandpassCorrectedState);

    SpectrumCondition Clone(SpectrumCondition source);
    SpectrumCondition Copy(SpectrumCondition source);

    /// <summary>
    /// Converts an IFactsCondition into a SpectrumCondition. CreateFactsCondition converts the
    /// other way, starting from any IReadonlyCommonSpectrumCondition.
    /// </summary>
    SpectrumCondition Create(IFactsCondition factsCondition);

    IFactsCondition CreateFactsCondition(IReadonlyCommonSpectrumCondition spectrumConditionPoco);

    /// <summary>
    /// Wildcard conditions come either from a spectral data array or from a SpectrumFormat alone.
    /// </summary>
    SpectrumCondition CreateWildcardSpectrumCondition(double[] spectralData);

    SpectrumCondition CreateWildcardSpectrumCondition(SpectrumFormat spectrumFormat);

    SpectrumCondition CreateSpectrumCondition();
}

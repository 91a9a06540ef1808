/*
 * Declares how measurement-data objects are built in several shapes: empty, single spectrum,
 * over-black, SCI/SCE pairs, SCI/SCE over-black and multi-angle. Most shapes have an overload that
 * takes an existing instance of the same type and one or more overloads that take raw spectral
 * arrays with instrument and condition values. Some shapes also have "Artificial" overloads that
 * take a Lab/LCh colour coordinate instead of spectra. The interface holds no state and needs no
 * particular call order.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Spectrum;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Factory;

public interface IJobMeasurementDataFactory
{
    /// <summary>
    /// Takes the abstract base type, so an implementation must handle whichever derived shape
    /// arrives, and it returns the base JobMeasurementData rather than a specific subtype.
    /// </summary>
    JobMeasurementData Create(AbstractJobMeasurementData abstractJobMeasurementData);

    /// <summary>
    /// This is the fully explicit single-spectrum overload, where every condition value is passed
    /// separately. Gloss and bandpass state are nullable, but both temperatures are declared
    /// without "?" here, unlike the optional temperatures in IJobMeasurementFactory.
    /// </summary>
    JobMeasurementDataSingle CreateSingle(double[] spectralData, ColorQualitySpecularTypeEnum specularType,
        ColorQualityGeometryType geometryType, ColorQualitySpectrumOriginType spectrumOriginType,
        InstrumentType instrumentType, string instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType,
        double? gloss, Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState);

    /// <summary>
    /// The empty shape can be built from nothing, from an IFactsCondition that carries the
    /// condition values, or from another empty instance.
    /// </summary>
    JobMeasurementDataEmpty CreateEmpty();
    JobMeasurementDataEmpty CreateEmpty(IFactsCondition factsCondition);
    JobMeasurementDataEmpty CreateEmpty(JobMeasurementDataEmpty jobMeasurementDataEmpty);
    JobMeasurementDataSingle CreateSingle(JobMeasurementDataSingle jobMeasurementDataSingle);


    /// <summary>
    /// Here the whole spectrum condition comes as one CQSpectrumCondition object instead of
    /// separate values, and there is no origin-type parameter.
    /// </summary>
    JobMeasurementDataSingle CreateSingle(double[] spectralData, CQSpectrumCondition spectrumCondition, double? gloss, Temperature surfaceTemperature, Temperature ambientTemperature);

    /// <summary>
    /// The IFactsCondition bundles the instrument and geometry values, and the spectrum origin type
    /// is passed separately.
    /// </summary>
    JobMeasurementDataSingle CreateSingle(double[] spectralData, IFactsCondition factsCondition, ColorQualitySpectrumOriginType originType, double? gloss,
        Temperature surfaceTemperature, Temperature ambientTemperature);

    JobMeasurementDataOverblack CreateOverBlack(JobMeasurementDataOverblack jobMeasurementDataOverBlack);
    /// <summary>
    /// There are two spectra in a fixed order, the main spectrum first and the over-black spectrum
    /// second; swapping them compiles but pairs the data wrongly.
    /// </summary>
    JobMeasurementDataOverblack CreateOverBlack(double[] spectralData, double[] spectralDataOverBlack, IFactsCondition factsCondition, ColorQualitySpectrumOriginType originType, double? gloss, Temperature surfaceTemperature,
        Temperature ambientTemperature);

    JobMeasurementDataOverblack CreateOverBlack(double[] spectralData, double[] spectralDataOverBlack,
        ColorQualitySpecularTypeEnum specularType,
        ColorQualityGeometryType geometryType, ColorQualitySpectrumOriginType spectrumOriginType,
        InstrumentType instrumentType, string instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType,
        double? gloss, Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState);

    /// <summary>
    /// Produces a single measurement from a colour coordinate instead of a spectral array. The
    /// illuminant and observer are required because Lab/LCh values are only defined relative to
    /// both, and spectrumFormat describes the spectrum to be produced.
    /// </summary>
    JobMeasurementDataSingle CreateArtificialSingle(
        IColorCoordLabCh color,
        ColorQualitySpecularTypeEnum specularType,
        ColorQualitySpectrumFormat spectrumFormat,
        ColorQualityGeometryType geometryType,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        InstrumentType instrumentType,
        string instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType,
        double? gloss, Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState);

    /// <summary>
    /// Converts a CQMeasurement and returns the base type, so the caller cannot tell the concrete
    /// shape from the signature.
    /// </summary>
    JobMeasurementData CreateFromClassicMeasurement(CQMeasurement measurement);

    /// <summary>
    /// Unlike CreateArtificialSingle, this overload has no specular-type, geometry or
    /// instrument-type parameter.
    /// </summary>
    JobMeasurementDataSciSce CreateArtificialSciSce(IColorCoordLabCh color,
        ColorQualitySpectrumFormat spectrumFormat,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        string instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType,
        double? gloss, Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState);

    JobMeasurementDataSciSce CreateSciSce(JobMeasurementDataSciSce jobMeasurementDataSciSce);

    /// <summary>
    /// The SCI array comes before the SCE array; both are plain double[] with nothing in the
    /// signature to tell them apart.
    /// </summary>
    JobMeasurementDataSciSce CreateSciSce(double[] spectralDataSci, double[] spectralDataSce,
        ColorQualitySpectrumOriginType spectrumOriginType,
        InstrumentType instrumentType, string instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType,
        double? gloss, Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState);

    /// <summary>
    /// Two colour coordinates are needed, one over white and one over black, to form the over-black
    /// pair.
    /// </summary>
    JobMeasurementDataSciSceOverblack CreateArtificialSciSceOverBlack(
        IColorCoordLabCh colorOverWhite,
        IColorCoordLabCh colorOverBlack,
        ColorQualitySpectrumFormat spectrumFormat,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        string instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType,
        double? gloss, Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState);

    JobMeasurementDataSciSceOverblack CreateSciSceOverBlack(JobMeasurementDataSciSceOverblack jobMeasurementDataSciSceOverBlack);

    /// <summary>
    /// There are four spectra in a fixed order: SCI, SCI over black, SCE, then SCE over black.
    /// Since all four are double[], a wrong order still compiles.
    /// </summary>
    JobMeasurementDataSciSceOverblack CreateSciSceOverBlack(double[] spectralDataSci, double[] spectralDataSciOverBlack,
        double[] spectralDataSce, double[] spectralDataSceOverBlack,
        ColorQualitySpectrumOriginType spectrumOriginType,
        InstrumentType instrumentType, string instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType,
        double? gloss, Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState);

    JobMeasurementDataMultiangle CreateMultiAngle(JobMeasurementDataMultiangle jobMeasurementDataMultiAngle);


    /// <summary>
    /// The artificial multi-angle overload takes a single colour and a geometry type, and it has no
    /// gloss parameter, unlike the other artificial overloads.
    /// </summary>
    JobMeasurementDataMultiangle CreateMultiAngleArtificial(IColorCoordLabCh color,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        ColorQualityGeometryType geometryType,
        ColorQualitySpectrumFormat spectrumFormat,
        string instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType,
        Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState);
    
    /// <summary>
    /// Multi-angle over-black needs one colour over white and one over black; like the plain
    /// multi-angle version, it has no gloss parameter.
    /// </summary>
    JobMeasurementDataMultiangleOverblack CreateMultiAngleOverBlackArtificial(
        IColorCoordLabCh colorOverWhite,
        IColorCoordLabCh colorOverBlack,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        ColorQualityGeometryType geometryType,
        ColorQualitySpectrumFormat spectrumFormat,
        string instrumentSerialNumber, string aperture, ColorQualityFilterType colorQualityFilterType,
        Temperature surfaceTemperature, Temperature ambientTemperature, ColorQualityBandpassCorrectedState? bandpassCorrectedState);
    JobMeasurementDataMultiangleOverblack CreateMultiAngleOverBlack(JobMeasurementDataMultiangleOverblack jobMeasurementDataMultiAngleOverBlack);
}

/*
 * Builds read-only spectro messages from older overwhite spectra, from communication
 * MeasurementDtos, or from separate values. The value-based builders come in four forms: one
 * spectrum or a SCI and SCE pair, each with or without a gloss value, which matches the Single and
 * SciSce data kinds. They all take cutoff, aperture, instrument type and serial number, both
 * temperatures and the bandpass state. Humidity is optional and defaults to null.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Emeas.Abstractions.IotCommunication.Dtos;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;

using System.Collections.Generic;

namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2
{
    public interface ISpectroMessageFactory
    {
        IReadOnlyCollection<IReadOnlySpectroMessage> CreateFromDeprecated(IList<OverwhiteSpectrum> spectra);

        IReadOnlyCollection<IReadOnlySpectroMessage> Create(IList<MeasurementDto> measurementDtos);

        /// <summary>
        /// Only the single-spectrum builders take a specular geometry. The SciSce builders take no
        /// geometry argument and take two spectra instead.
        /// </summary>
        IReadOnlySpectroMessage CreateSingle(SpecularGeometryType specularGeometryType,
        int? cutoff,
        string aperture,
        InstrumentType instrumentType,
        string instrumentSerialNumber,
        IReadOnlyCollection<double> spectralData,
        Temperature surfaceTemperature,
        Temperature ambientTemperature,
        SpectroBandpassCorrectedState bandpassCorrected,
        double? humidity = null);

        /// <summary>
        /// Takes the same arguments as CreateSingle, plus a nullable glossValue placed just before
        /// the temperatures. The surface and ambient temperatures share the Temperature type, so
        /// swapping them still compiles, and named arguments at the call site keep them apart.
        /// </summary>
        IReadOnlySpectroMessage CreateSingleWithGloss(SpecularGeometryType specularGeometryType,
        int? cutoff,
        string aperture,
        InstrumentType instrumentType,
        string instrumentSerialNumber,
        IReadOnlyCollection<double> spectralData,
        double? glossValue,
        Temperature surfaceTemperature,
        Temperature ambientTemperature,
        SpectroBandpassCorrectedState bandpassCorrected,
        double? humidity = null);

        IReadOnlySpectroMessage CreateSciSce(int? cutoff,
        string aperture,
        InstrumentType instrumentType,
        string instrumentSerialNumber,
        IReadOnlyCollection<double> spectralDataSci,
        IReadOnlyCollection<double> spectralDataSce,
        Temperature surfaceTemperature,
        Temperature ambientTemperature,
        SpectroBandpassCorrectedState bandpassCorrected,
        double? humidity = null);

        /// <summary>
        /// The gloss counterpart of CreateSciSce, with glossValue placed after both spectra. As in
        /// the other builders, the two Temperature arguments can be swapped without a compile
        /// error.
        /// </summary>
        IReadOnlySpectroMessage CreateSciSceWithGloss(int? cutoff,
        string aperture,
        InstrumentType instrumentType,
        string instrumentSerialNumber,
        IReadOnlyCollection<double> spectralDataSci,
        IReadOnlyCollection<double> spectralDataSce,
        double? glossValue,
        Temperature surfaceTemperature,
        Temperature ambientTemperature,
        SpectroBandpassCorrectedState bandpassCorrected,
        double? humidity = null);
    }
}

/*
 * Turns spectrometer readings into read-only spectro messages, each made of a condition, the
 * spectral data and an extension that carries temperature, humidity and optionally gloss. There
 * are two batch entry points, one for legacy OverwhiteSpectrum lists and one for MeasurementDto
 * lists. Both read the geometry from the first element only, and that geometry decides how the
 * whole list is read: as consecutive SCI/SCE pairs, giving one message per pair, or as independent
 * spectra, giving one message per element. Every Temperature built here gets a delegate that reads
 * the current user's UI temperature unit. The public CreateSingle/CreateSciSce methods can also be
 * called directly, and both batch paths funnel into them and the shared CreateCondition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2.Ext;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2.MeasurementTypes;
using Selratia.Emeas.Abstractions.IotCommunication.Dtos;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Services.SpectroAbstraction;

#pragma warning disable CS0618 // Type or member is obsolete
/// <summary>
/// Builds all message parts from the private nested classes below, so callers only ever see the
/// read-only interfaces.
/// </summary>
public class SpectroMessageFactory : Selratia.Domain.SpectroAbstraction.Interfaces.V2.ISpectroMessageFactory
{
    /// <summary>
    /// Resolved once in the constructor and read lazily by the temperature-unit delegates, so one
    /// factory instance stays bound to the user state it was created with.
    /// </summary>
    private readonly IUserState userState;

    public SpectroMessageFactory(IObjectFactory objectFactory)
    {
        userState = objectFactory.Create<IUserState>();
    }

    /// <summary>
    /// used for legacy messaging
    /// </summary>
    public IReadOnlyCollection<IReadOnlySpectroMessage> CreateFromDeprecated(IList<OverwhiteSpectrum> spectra)
    {
        // A null list throws, while an empty list returns an empty result before any geometry
        // lookup is attempted.
        Check.ArgumentNullCheck(spectra, nameof(spectra), nameof(CreateFromDeprecated));

        if (spectra.Count == 0)
        {
            return new List<IReadOnlySpectroMessage>();
        }

        // Only the first spectrum's condition is used, for the geometry decision and for every
        // message's condition, cutoff, aperture, instrument and serial number; conditions on later
        // spectra are ignored.
        SpectrumCondition spectrumCondition = spectra.First().SpectrumCondition;
        GeometryType geometryType = spectrumCondition.GetGeometryType();
        List<IReadOnlySpectroMessage> spectroMessages = new();

        // In SCI/SCE geometry the list must alternate SCI, SCE, SCI, SCE; the two spectra of a
        // pair are merged into one message.
        if (geometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
        {
            int spectraCount = spectra.Count;

            // Steps by two: with 4 spectra the pairs are (0,1) and (2,3). With 3 spectra the
            // second pass has i = 2, ElementAtOrDefault(3) returns null, and the SCE check throws.
            for (int i = 0; i < spectraCount; i += 2)
            {
                // ElementAtOrDefault yields null both for a null entry and for an index past the
                // end, so one null check covers a missing element and a null element.
                OverwhiteSpectrum sci = ((IList<OverwhiteSpectrum>)spectra).ElementAtOrDefault(i)
                    ?? throw new InvalidOperationException($"SCI spectrum is null. Geometry '{geometryType}'.");

                OverwhiteSpectrum sce = ((IList<OverwhiteSpectrum>)spectra).ElementAtOrDefault(i + 1)
                    ?? throw new InvalidOperationException(
                        $"SCE spectrum is null. Number of spectra '{spectraCount}' does not match with the geometry '{geometryType}'.");

                // Evaluated on every pass, but always from the first spectrum's condition, so
                // every pair gets the same bandpass state.
                SpectroBandpassCorrectedState bandpassCorrectedState = SpectroBandpassCorrectedStateExtensions.ConvertToSpectro(spectrumCondition.GetBandpassCorrectedState());
                var instrumentType = spectrumCondition.GetInstrumentType();

                // The legacy path refuses an unresolvable instrument type, whereas Create falls
                // back to InstrumentType.Wildcard.
                if (instrumentType == null)
                {
                    throw new InvalidOperationException($"Null instrument type'{spectrumCondition.InstrumentType}' in spectrum condition. Geometry '{geometryType}'.");
                }

                // Resolves to the private overload that takes the two Measurement objects and
                // derives temperatures and humidity from them, preferring SCI values.
                IReadOnlySpectroMessage spectroMessage = CreateSciSce(
                    spectrumCondition.CutOff, 
                    spectrumCondition.Aperture,
                    instrumentType, 
                    spectrumCondition.InstrumentSerialNumber,
                    sci.SpectralData,
                    sce.SpectralData,
                    sci.Measurement,
                    sce.Measurement,
                    bandpassCorrectedState);

                spectroMessages.Add(spectroMessage);
            }
        }
        else
        {
            // Any other geometry: each spectrum becomes its own single-data message, still using
            // the first spectrum's condition.
            foreach (OverwhiteSpectrum spectrum in spectra)
            {
                if (spectrum == null)
                {
                    throw new InvalidOperationException($"Spectrum is null. Geometry '{geometryType}'.");
                }

                // A temperature is created only when the spectrum has a Measurement and the
                // reading is present; otherwise the extension receives null.
                Temperature? surfaceTemperature = null;
                if (spectrum.Measurement != null && spectrum.Measurement.SurfaceTemperature != null)
                {
                    surfaceTemperature = new Temperature(spectrum.Measurement.SurfaceTemperature, UserDefinedUnitDelegate());
                }

                Temperature? ambientTemperature = null;
                if (spectrum.Measurement != null && spectrum.Measurement.UnitTemperature != null)
                {
                    ambientTemperature = new Temperature(spectrum.Measurement.UnitTemperature, UserDefinedUnitDelegate());
                }

                // Null when the spectrum has no Measurement or no humidity reading.
                double? humidity = spectrum.Measurement?.Humidity;
                SpectroBandpassCorrectedState bandpassCorrectedState = SpectroBandpassCorrectedStateExtensions.ConvertToSpectro(spectrumCondition.GetBandpassCorrectedState());
                var instrumentType = spectrumCondition.GetInstrumentType();

                if (instrumentType == null)
                {
                    throw new InvalidOperationException($"Null instrument type'{spectrumCondition.InstrumentType}' in spectrum condition. Geometry '{geometryType}'.");
                }

                // Legacy single spectra always go through CreateSingle, so their extension never
                // carries gloss.
                IReadOnlySpectroMessage spectroMessage = CreateSingle(
                    spectrumCondition.GetSpecularGeometryType(), 
                    spectrumCondition.CutOff, 
                    spectrumCondition.Aperture,
                    instrumentType, 
                    spectrumCondition.InstrumentSerialNumber,
                    spectrum.SpectralData, 
                    surfaceTemperature,
                    ambientTemperature,
                    bandpassCorrectedState,
                    humidity);

                spectroMessages.Add(spectroMessage);
            }
        }

        return spectroMessages;
    }

    public IReadOnlyCollection<IReadOnlySpectroMessage> Create(IList<MeasurementDto> measurementDtos)
    {
        // A null list throws, while an empty list returns an empty result without reading any
        // geometry.
        Check.ArgumentNullCheck(measurementDtos, nameof(measurementDtos), nameof(Create));

        if (measurementDtos.Count == 0)
        {
            return new List<IReadOnlySpectroMessage>();
        }

        // The geometry comes from the first DTO's specular geometry code. A missing condition or
        // code is passed as null to FromCodeOrDefault, and the resulting default geometry then
        // decides between the paired and the single path.
        var geometryType = SpecularGeometryType.FromCodeOrDefault(measurementDtos.First().SpectrumCondition?.SpecularGeometryTypeCode)
            .GetGeometryType();

        if (geometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
        {
            var spectroMessages = new List<IReadOnlySpectroMessage>();
            var spectraCount = measurementDtos.Count;

            for (var i = 0; i < spectraCount; i += 2)
            {
                var sci = ((IList<MeasurementDto>)measurementDtos).ElementAtOrDefault(i)
                    ?? throw new InvalidOperationException($"SCI spectrum is null. Geometry '{geometryType}'.");

                var sce = ((IList<MeasurementDto>)measurementDtos).ElementAtOrDefault(i + 1)
                    ?? throw new InvalidOperationException(
                        $"SCE spectrum is null. Number of MeasurementDtos '{spectraCount}' does not match with the geometry '{geometryType}'.");

                // Condition, instrument, aperture, serial number and bandpass state come from the
                // SCI element only; the SCE element's condition is ignored.
                var spectrumCondition = sci.SpectrumCondition;
                // An unknown or missing instrument id becomes InstrumentType.Wildcard instead of
                // throwing.
                var instrumentType = InstrumentType.FromId(spectrumCondition?.InstrumentType) ?? InstrumentType.Wildcard;
                // Each extension value prefers the SCI reading and falls back to SCE: if sci.Gloss
                // is null and sce.Gloss is 85, the message gets 85.
                var glossValue = sci.Gloss ?? sce.Gloss;

                Temperature? surfaceTemperature = null;
                if (sci.SurfaceTemperature != null || sce.SurfaceTemperature != null)
                {
                    // A Temperature is built only when at least one of the two readings is
                    // present, so the ?? never hands it two nulls.
                    surfaceTemperature = new Temperature(sci.SurfaceTemperature ?? sce.SurfaceTemperature, UserDefinedUnitDelegate());
                }

                Temperature? ambientTemperature = null;
                if (sci.AmbientTemperature != null || sce.AmbientTemperature != null)
                {
                    ambientTemperature = new Temperature(sci.AmbientTemperature ?? sce.AmbientTemperature, UserDefinedUnitDelegate());
                }

                var humidity = sci.Humidity ?? sce.Humidity;
                var spectroAperture = spectrumCondition?.Aperture;
                // A missing spectrum condition gives NotCorrected.
                var spectroBandpassCorrectedState = spectrumCondition?.BandpassCorrected.ConvertToSpectro()
                                                    ?? SpectroBandpassCorrectedState.NotCorrected;
                var instrumentSerialNumber = spectrumCondition?.InstrumentSerialNumber;

                // Missing spectra are replaced by empty arrays below, so the SciSce null checks
                // downstream do not throw on an absent spectrum.
                var spectroSpectralDataSci = sci.Spectrum?.SpectralValues;
                var spectroSpectralDataSce = sce.Spectrum?.SpectralValues;

                // The gloss extension is chosen as soon as any of gloss, either temperature or
                // humidity is present. Only when all four are null is the plain SciSce message
                // with ExtensionNone produced.
                IReadOnlySpectroMessage spectroMessage = (glossValue != null || surfaceTemperature != null || ambientTemperature != null || humidity != null)
                    ? CreateSciSceWithGloss(spectrumCondition?.CutOff, spectroAperture, instrumentType,
                        instrumentSerialNumber ?? "", spectroSpectralDataSci ?? Array.Empty<double>(),
                        spectroSpectralDataSce ?? Array.Empty<double>(), glossValue, surfaceTemperature,
                        ambientTemperature, spectroBandpassCorrectedState, humidity)
                    : CreateSciSce(spectrumCondition?.CutOff, spectroAperture ?? "", instrumentType,
                        instrumentSerialNumber ?? "", spectroSpectralDataSci ?? Array.Empty<double>(),
                        spectroSpectralDataSce ?? Array.Empty<double>(), surfaceTemperature, ambientTemperature,
                        spectroBandpassCorrectedState, humidity);

                spectroMessages.Add(spectroMessage);
            }

            return spectroMessages;
        }

        // Reached for every geometry other than SCI/SCE: one message per DTO, each using its own
        // condition rather than the first DTO's.
        var spectroMessages2 = new List<IReadOnlySpectroMessage>();

        foreach (MeasurementDto measurementDto in measurementDtos)
        {
            // A null entry aborts the whole batch, and no partial result is returned.
            if (measurementDto == null)
            {
                throw new InvalidOperationException($"measurementDto is null. Geometry '{geometryType}'.");
            }

            var spectrumCondition = measurementDto.SpectrumCondition;
            var instrumentType = InstrumentType.FromId(spectrumCondition?.InstrumentType) ?? InstrumentType.Wildcard;
            // The per-DTO geometry goes into the message condition, even though the
            // single-versus-pair decision was made from the first DTO.
            var specularGeometryType = SpecularGeometryType.FromCodeOrDefault(spectrumCondition?.SpecularGeometryTypeCode);
            var glossValue = measurementDto.Gloss;

            Temperature? surfaceTemperature = null;
            if (measurementDto.SurfaceTemperature != null)
            {
                surfaceTemperature = new Temperature(measurementDto.SurfaceTemperature, UserDefinedUnitDelegate());
            }

            Temperature? ambientTemperature = null;
            if (measurementDto.AmbientTemperature != null)
            {
                ambientTemperature = new Temperature(measurementDto.AmbientTemperature, UserDefinedUnitDelegate());
            }

            var humidity = measurementDto.Humidity;

            var spectroAperture = spectrumCondition?.Aperture;
            var spectroBandpassCorrectedState = spectrumCondition?.BandpassCorrected.ConvertToSpectro()
                                                ?? SpectroBandpassCorrectedState.NotCorrected;
            var instrumentSerialNumber = spectrumCondition?.InstrumentSerialNumber;
            var spectroSpectralData = measurementDto.Spectrum?.SpectralValues;

            // Same rule as the paired path: any present gloss, temperature or humidity selects the
            // gloss extension, and otherwise the plain one is used.
            IReadOnlySpectroMessage spectroMessage = (glossValue != null || surfaceTemperature != null || ambientTemperature != null || humidity != null)
                ? CreateSingleWithGloss(specularGeometryType, spectrumCondition?.CutOff, spectroAperture ?? "",
                    instrumentType, instrumentSerialNumber ?? "", spectroSpectralData ?? Array.Empty<double>(),
                    glossValue, surfaceTemperature, ambientTemperature, spectroBandpassCorrectedState, humidity)
                : CreateSingle(specularGeometryType, spectrumCondition?.CutOff, spectroAperture ?? "",
                    instrumentType, instrumentSerialNumber ?? "", spectroSpectralData ?? Array.Empty<double>(),
                    surfaceTemperature, ambientTemperature, spectroBandpassCorrectedState, humidity);

            spectroMessages2.Add(spectroMessage);
        }

        return spectroMessages2;
    }

    /// <summary>
    /// Each call returns a new lambda. The lambda reads userState at the moment it is invoked, so a
    /// Temperature asks for the user's unit at read time, not when the message is built. When there
    /// are no UI settings it falls back to Temperature.DefaultEnum().
    /// </summary>
    private Func<TemperatureUnitsEnum> UserDefinedUnitDelegate()
    {
        return () => userState.UiSettings?.TemperatureUnit ?? Temperature.DefaultEnum();
    }

    /// <summary>
    /// Builds a single-spectrum message with no gloss. Geometry and instrument type are required,
    /// and the spectral data must be non-null because the Single constructor checks it.
    /// </summary>
    public IReadOnlySpectroMessage CreateSingle(
        SpecularGeometryType specularGeometryType,
        int? cutoff,
        string aperture,
        InstrumentType instrumentType,
        string instrumentSerialNumber,
        IReadOnlyCollection<double> spectralData,
        Temperature? surfaceTemperature,
        Temperature? ambientTemperature,
        SpectroBandpassCorrectedState bandpassCorrected,
        double? humidity)
    {
        Check.ArgumentNullCheck(specularGeometryType, nameof(specularGeometryType), nameof(CreateSingle));
        Check.ArgumentNullCheck(instrumentType, nameof(instrumentType), nameof(CreateSingle));

        var condition = CreateCondition(specularGeometryType, cutoff, instrumentType, instrumentSerialNumber, aperture, bandpassCorrected);
        // Single keeps the passed collection reference as its spectral data.
        var data = new Single(spectralData);
        return new Message(condition, data,
            new ExtensionNone(surfaceTemperature, ambientTemperature, humidity));
    }

    /// <summary>
    /// Same as CreateSingle except that the extension is ExtensionGloss, which carries the gloss
    /// value, null included.
    /// </summary>
    public IReadOnlySpectroMessage CreateSingleWithGloss(
        SpecularGeometryType specularGeometryType,
        int? cutoff,
        string aperture,
        InstrumentType instrumentType,
        string instrumentSerialNumber,
        IReadOnlyCollection<double> spectralData,
        double? glossValue,
        Temperature? surfaceTemperature,
        Temperature? ambientTemperature,
        SpectroBandpassCorrectedState bandpassCorrected,
        double? humidity)
    {
        Check.ArgumentNullCheck(specularGeometryType, nameof(specularGeometryType), nameof(CreateSingleWithGloss));
        Check.ArgumentNullCheck(instrumentType, nameof(instrumentType), nameof(CreateSingleWithGloss));

        var condition = CreateCondition(specularGeometryType, cutoff, instrumentType, instrumentSerialNumber, aperture, bandpassCorrected);
        var data = new Single(spectralData);
        return new Message(condition, data,
            new ExtensionGloss(glossValue, surfaceTemperature, ambientTemperature, humidity));
    }

    /// <summary>
    /// Legacy helper: it turns the SCI and SCE Measurement objects into temperature and humidity
    /// values and then delegates to the public CreateSciSce overload.
    /// </summary>
    private IReadOnlySpectroMessage CreateSciSce(
        int? cutoff,
        string aperture,
        InstrumentType instrumentType,
        string instrumentSerialNumber,
        IReadOnlyCollection<double> spectralDataSci,
        IReadOnlyCollection<double> spectralDataSce,
        Measurement? sciMeasurement,
        Measurement? sceMeasurement,
        SpectroBandpassCorrectedState bandpassCorrected)
    {
        Temperature? surfaceTemperature = null;
        // Either measurement may be null; a temperature is created when at least one of them holds
        // a surface reading.
        if ((sciMeasurement != null && sciMeasurement.SurfaceTemperature.HasValue)
            || (sceMeasurement != null && sceMeasurement.SurfaceTemperature.HasValue))
        {
            // SCI wins when both have a value: SCI 23.5 and SCE 24.0 gives 23.5. If SCI has none,
            // the SCE reading is used.
            surfaceTemperature = new Temperature(
                sciMeasurement?.SurfaceTemperature ?? sceMeasurement?.SurfaceTemperature,
                UserDefinedUnitDelegate());
        }

        Temperature? ambientTemperature = null;
        if ((sciMeasurement != null && sciMeasurement.UnitTemperature.HasValue)
            || (sceMeasurement != null && sceMeasurement.UnitTemperature.HasValue))
        {
            // The Measurement's UnitTemperature becomes the message's ambient temperature, with
            // the same SCI-first fallback.
            ambientTemperature = new Temperature(
                sciMeasurement?.UnitTemperature ?? sceMeasurement?.UnitTemperature,
                UserDefinedUnitDelegate());
        }

        // Null only when neither measurement exists or both lack humidity.
        double? humidity = sciMeasurement?.Humidity ?? sceMeasurement?.Humidity;
        return CreateSciSce(cutoff, aperture, instrumentType,
            instrumentSerialNumber, spectralDataSci, spectralDataSce,
            surfaceTemperature, ambientTemperature, bandpassCorrected, humidity);
    }

    /// <summary>
    /// Builds a paired SCI/SCE message without gloss. Instrument type and both spectra must be
    /// non-null.
    /// </summary>
    public IReadOnlySpectroMessage CreateSciSce(
        int? cutoff,
        string aperture,
        InstrumentType instrumentType,
        string instrumentSerialNumber,
        IReadOnlyCollection<double> spectralDataSci,
        IReadOnlyCollection<double> spectralDataSce,
        Temperature? surfaceTemperature,
        Temperature? ambientTemperature,
        SpectroBandpassCorrectedState bandpassCorrected,
        double? humidity)
    {
        Check.ArgumentNullCheck(instrumentType, nameof(instrumentType), nameof(CreateSciSce));
        Check.ArgumentNullCheck(spectralDataSci, nameof(spectralDataSci), nameof(CreateSciSce));
        Check.ArgumentNullCheck(spectralDataSce, nameof(spectralDataSce), nameof(CreateSciSce));

        // The geometry is always D8SciSce here, whatever geometry the caller's data came from.
        var condition = CreateCondition(SpecularGeometryType.D8SciSce, cutoff, instrumentType, instrumentSerialNumber, aperture, bandpassCorrected);
        var data = new SciSce(spectralDataSci, spectralDataSce);

        return new Message(condition, data,
            new ExtensionNone(surfaceTemperature, ambientTemperature, humidity));
    }

    /// <summary>
    /// Paired SCI/SCE message whose extension is ExtensionGloss; otherwise identical to the public
    /// CreateSciSce.
    /// </summary>
    public IReadOnlySpectroMessage CreateSciSceWithGloss(
        int? cutoff,
        string aperture,
        InstrumentType instrumentType,
        string instrumentSerialNumber,
        IReadOnlyCollection<double> spectralDataSci,
        IReadOnlyCollection<double> spectralDataSce,
        double? glossValue,
        Temperature? surfaceTemperature,
        Temperature? ambientTemperature,
        SpectroBandpassCorrectedState bandpassCorrected,
        double? humidity)
    {
        Check.ArgumentNullCheck(instrumentType, nameof(instrumentType), nameof(CreateSciSceWithGloss));
        Check.ArgumentNullCheck(spectralDataSci, nameof(spectralDataSci), nameof(CreateSciSceWithGloss));
        Check.ArgumentNullCheck(spectralDataSce, nameof(spectralDataSce), nameof(CreateSciSceWithGloss));

        var condition = CreateCondition(SpecularGeometryType.D8SciSce, cutoff, instrumentType, instrumentSerialNumber, aperture, bandpassCorrected);
        var data = new SciSce(spectralDataSci, spectralDataSce);

        return new Message(condition, data,
            new ExtensionGloss(glossValue, surfaceTemperature, ambientTemperature, humidity));
    }

    /// <summary>
    /// Shared by every builder. The condition stores only the instrument's InstrumentId, not the
    /// InstrumentType object, and a null serial number or aperture is stored as "".
    /// </summary>
    private static FactsCondition CreateCondition(SpecularGeometryType specularGeometryType, int? cutoff, InstrumentType instrumentType, string instrumentSerialNumber,
        string? aperture, SpectroBandpassCorrectedState bandpassCorrected)
    {
        Check.ArgumentNullCheck(specularGeometryType, nameof(specularGeometryType), nameof(CreateCondition));
        Check.ArgumentNullCheck(instrumentType, nameof(instrumentType), nameof(CreateCondition));

        return new FactsCondition(specularGeometryType, cutoff, instrumentType.InstrumentId, instrumentSerialNumber ?? "", aperture ?? "",
            bandpassCorrected);
    }

    /// <summary>
    /// Plain immutable holder that pairs the three parts handed out by the factory.
    /// </summary>
    class Message : IReadOnlySpectroMessage
    {
        public Message(IReadOnlySpectroCondition condition, IReadOnlySpectroData data, IReadOnlySpectroMeasurementDataExtension extendedData)
        {
            Condition = condition;
            Data = data;
            ExtendedData = extendedData;
        }

        public IReadOnlySpectroCondition Condition { get; }
        public IReadOnlySpectroData Data { get; }
        public IReadOnlySpectroMeasurementDataExtension ExtendedData { get; }
    }

    /// <summary>
    /// Immutable condition. Geometry and instrument id must be non-null, while serial number and
    /// aperture are stored as given.
    /// </summary>
    class FactsCondition : IReadOnlySpectroCondition
    {
        public FactsCondition(
            SpecularGeometryType specularGeometry,
            int? cutoff,
            string instrumentId,
            string serialNumber,
            string? aperture,
            SpectroBandpassCorrectedState bandpassCorrected)
        {
            Check.ArgumentNullCheck(specularGeometry, nameof(specularGeometry), ".ctor");
            Check.ArgumentNullCheck(instrumentId, nameof(instrumentId), ".ctor");

            SpecularGeometry = specularGeometry;
            Cutoff = cutoff;
            InstrumentId = instrumentId;
            SerialNumber = serialNumber;
            Aperture = aperture;
            BandpassCorrected = bandpassCorrected;
        }

        public SpecularGeometryType SpecularGeometry { get; }
        public int? Cutoff { get; }
        public string InstrumentId { get; }
        public string SerialNumber { get; }
        public string? Aperture { get; }
        public SpectroBandpassCorrectedState BandpassCorrected { get; }
    }

    /// <summary>
    /// Single-spectrum data: it holds the caller's collection reference and rejects null.
    /// </summary>
    class Single : ReadOnlySpectroSingle
    {
        public Single(IReadOnlyCollection<double> spectralData)
        {
            Check.ArgumentNullCheck(spectralData, nameof(spectralData), ".ctor");

            SpectralData = spectralData;
        }
        public override IReadOnlyCollection<double> SpectralData { get; }
    }

    /// <summary>
    /// Paired data: both the SCI and SCE collections must be non-null, and each is held as the
    /// caller's reference.
    /// </summary>
    class SciSce : ReadOnlySpectroSciSce
    {
        public SciSce(IReadOnlyCollection<double> sciSpectralData, IReadOnlyCollection<double> sceSpectralData)
        {
            Check.ArgumentNullCheck(sciSpectralData, nameof(sciSpectralData), ".ctor");
            Check.ArgumentNullCheck(sceSpectralData, nameof(sceSpectralData), ".ctor");

            SciSpectralData = sciSpectralData;
            SceSpectralData = sceSpectralData;
        }
        public override IReadOnlyCollection<double> SciSpectralData { get; }
        public override IReadOnlyCollection<double> SceSpectralData { get; }
    }

    /// <summary>
    /// Extension with gloss. A gloss or humidity value of null is kept as null, and a temperature
    /// whose database-format value is NaN is replaced by null.
    /// </summary>
    class ExtensionGloss : ReadOnlySpectroMeasurementDataExtension
    {
        public ExtensionGloss(double? glossMeasurement, Temperature? surfaceTemperature, Temperature? ambientTemperature, double? humidity = default)
        {
            GlossMeasurement = glossMeasurement;
            // Example: a Temperature whose GetValueInDbFormat() returns NaN ends up as a null
            // SurfaceTemperature, so consumers see it as absent instead of getting a NaN.
            SurfaceTemperature = surfaceTemperature != null && double.IsNaN(surfaceTemperature.GetValueInDbFormat()) ? null : surfaceTemperature;
            AmbientTemperature = ambientTemperature != null && double.IsNaN(ambientTemperature.GetValueInDbFormat()) ? null : ambientTemperature;
            Humidity = humidity;
        }

        public override double? GlossMeasurement { get; }
        public override Temperature? SurfaceTemperature { get; }
        public override Temperature? AmbientTemperature { get; }
        public override double? Humidity { get; }
    }

    /// <summary>
    /// Extension without gloss, applying the same NaN-to-null rule to both temperatures.
    /// </summary>
    class ExtensionNone : ReadOnlySpectroMeasurementDataExtensionNone
    {
        public ExtensionNone(Temperature? surfaceTemperature, Temperature? ambientTemperature, double? humidity = default)
        {
            // Null input stays null. The NaN check only runs when a Temperature is present, thanks
            // to the && short-circuit.
            SurfaceTemperature = surfaceTemperature != null && double.IsNaN(surfaceTemperature.GetValueInDbFormat()) ? null : surfaceTemperature;
            AmbientTemperature = ambientTemperature != null && double.IsNaN(ambientTemperature.GetValueInDbFormat()) ? null : ambientTemperature;
            Humidity = humidity;
        }
        public Temperature? SurfaceTemperature { get; }
        public Temperature? AmbientTemperature { get; }
        public double? Humidity { get; }
    }

}

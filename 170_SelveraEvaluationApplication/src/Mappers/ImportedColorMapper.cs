/*
 * Turns parsed color measurements from QTX, CXF and SMNX imports into ImportedColor entities, and
 * projects stored colors back into summary and detail DTOs. Each From* method builds the list of
 * spectral readings and passes one spectrum, with its start wavelength and step, to the injected
 * ICoordinateCalculator for the requested illuminant/observer pairs. It then builds the entity
 * with the measurement conditions that format supplies, leaving the others null, and appends the
 * computed coordinates to ColorCoordinates. The projection methods take the first ColorCoordinates
 * entry as the primary RGB, so a color must have at least one coordinate before it is projected.
 * The class is static and keeps no state between calls.
 */
using System.Globalization;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Framework.SequentialGuids;
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.ImportExportTools.Abstractions.Dtos.Qtx;
using Selratia.ImportExportTools.Abstractions.Dtos.Qtx.Enums;
using Selvera.Evaluation.Application.Computation.Interfaces;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;
using SmnxInstrumentAttribute = Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz.SmnxInstrumentAttribute;

namespace Selvera.Evaluation.Application.Mappers;

/// <summary>
/// Maps parsed imported data (QTX, CXF, SMNX) to domain entities and response DTOs.
/// </summary>
public static class ImportedColorMapper
{
    /// <summary>
    /// Maps a parsed QTX DTO to an ImportedColor domain entity.
    /// </summary>
    public static ImportedColor FromQtxDto(
        QtxColorDto dto,
        Guid jobId,
        Guid fileId,
        string standardId,
        IReadOnlyList<IlluminantObserverEnum> illuminants,
        ICoordinateCalculator coordinateCalculator)
    {
        // A QTX color carries exactly one spectrum, so the reading list has a single element and
        // the coordinates are computed from that same stored reading.
        QtxSpectralDataDto spectral = dto.Measurement.SpectralData;
        List<ImportedSpectralReading> spectra =
        [
            new(spectral.SpectralValues)
        ];

        // Passing spectra[0].Values rather than a separate array keeps the stored spectrum and the
        // values the coordinates were computed from identical.
        List<ImportedColorCoordinates> coordinates = coordinateCalculator.ComputeCoordinates(
            spectra[0].Values, spectral.Start, spectral.Width, illuminants);

        // Missing dates fall back to the current UTC time, read separately for each field, so the
        // two fallbacks can differ by a few ticks.
        DateTime creationDate = dto.CreationDate?.DateTime ?? DateTime.UtcNow;
        DateTime modificationDate = dto.ModificationDate?.DateTime ?? DateTime.UtcNow;

        // The specular and UV enums are converted by casting through int, which relies on the
        // source and target enums sharing numeric values; the cast itself does not check that the
        // value is defined. Aperture prefers Measurement.Area and only falls back to the MeasArea
        // token of the device parameter string, while geometry comes only from that string.
        ImportedColor color = new(
            id: SequentialGuidCreator.NewGuid(),
            jobId: jobId,
            fileId: fileId,
            externalColorId: dto.ColorId.ToString(),
            name: dto.Name,
            sourceFormat: SourceFormatEnum.Qtx,
            comment: dto.Comment,
            spectralStart: spectral.Start,
            spectralStep: spectral.Width,
            spectra: spectra,
            instrumentType: dto.Measurement.InstrumentType,
            instrumentSerialNumber: dto.Measurement.InstrumentSerialNumber,
            standardId: standardId,
            measurementDeviceParams: dto.MeasurementDeviceParams,
            specular: dto.Measurement.Specular is { } spec
                ? (QtxSpecularTypeEnum)(int)spec
                : null,
            viewing: dto.Measurement.Viewing,
            uVContent: dto.Measurement.UVContent is { } uvc
                ? (QtxUVContentEnum)(int)uvc
                : null,
            uVCutoff: dto.Measurement.UVCutoff is { } uvt
                ? (QtxUVCutoffEnum)(int)uvt
                : null,
            geometryType: null,
            filterType: null,
            aperture: dto.Measurement.Area ?? ParseDeviceParam(dto.MeasurementDeviceParams, "MeasArea"),
            bandpassCorrected: null,
            geometry: ParseDeviceParam(dto.MeasurementDeviceParams, "Geometry"),
            uvFilter: null,
            gloss: dto.Measurement.GlossValue,
            surfaceTemperature: dto.Measurement.SurfaceTemperatureCelsius,
            ambientTemperature: null,
            creationDate: creationDate,
            modificationDate: modificationDate);

        // Coordinates are added after construction in the order the calculator returned them; the
        // projection methods later treat the first one as the primary color.
        color.ColorCoordinates.AddRange(coordinates);
        return color;
    }

    /// <summary>
    /// Maps a parsed CXF sample + measurement pair to an ImportedColor domain entity.
    /// </summary>
    public static ImportedColor FromCxfDto(
        ImportExportAbstractSample sample,
        ImportExportMeasurement measurement,
        Guid jobId,
        Guid fileId,
        IReadOnlyList<IlluminantObserverEnum> illuminants,
        ICoordinateCalculator coordinateCalculator)
    {
        // When the spectrum format or either field is missing, the spectrum is assumed to start at
        // 400 with a step of 10, so 31 values would span 400 to 700.
        ImportExportSpectrumFormat? spectrumFormat = measurement.FactsConditions?.SpectrumFormat;
        int spectralStart = spectrumFormat?.FirstValue ?? 400;
        int spectralStep = spectrumFormat?.Step ?? 10;

        // Overwhite readings are stored first and overblack readings after them, and the detail
        // projection keeps this order.
        List<ImportedSpectralReading> spectra = measurement.OverwhiteSpectra
            .Concat(measurement.OverblackSpectra)
            .Select(s => new ImportedSpectralReading(s.ToArray()))
            .ToList();

        // Coordinates come only from the first overwhite reading; with no overwhite reading the
        // coordinate list stays empty, and ToSummaryDto and ToColorDetailDto cannot produce a
        // primary color for such an entity because they call First().
        double[] whiteVals = measurement.OverwhiteSpectra.FirstOrDefault()?.ToArray() ?? [];
        List<ImportedColorCoordinates> coordinates = whiteVals.Length > 0
            ? coordinateCalculator.ComputeCoordinates(whiteVals, spectralStart, spectralStep, illuminants)
            : [];

        // Only the two known bandpass states become true or false; any other state, or a missing
        // one, is stored as null.
        bool? bandpassCorrected = measurement.FactsConditions?.BandpassCorrected is
            { } bp
                ? bp switch
                {
                    ImportExportBandpassCorrectedState.Corrected => true,
                    ImportExportBandpassCorrectedState.NotCorrected => false,
                    _ => null
                }
                : null;

        // CXF supplies no standard id, device parameter string or QTX-style specular/UV fields, so
        // these stay null; geometry and filter types are int casts into the CXF enums.
        ImportedColor color = new(
            id: SequentialGuidCreator.NewGuid(),
            jobId: jobId,
            fileId: fileId,
            externalColorId: sample.Properties.SampleId,
            name: sample.Properties.Name,
            sourceFormat: SourceFormatEnum.Cxf,
            comment: sample.Properties.Memo,
            spectralStart: spectralStart,
            spectralStep: spectralStep,
            spectra: spectra,
            instrumentType: measurement.FactsConditions?.InstrumentTypeId,
            instrumentSerialNumber: measurement.FactsConditions?.InstrumentSerialNumber,
            standardId: null,
            measurementDeviceParams: null,
            specular: null,
            viewing: null,
            uVContent: null,
            uVCutoff: null,
            geometryType: measurement.FactsConditions?.GeometryType is { } geo
                ? (CxfGeometryTypeEnum)(int)geo
                : null,
            filterType: measurement.FactsConditions?.FilterType is { } ft
                ? (CxfFilterTypeEnum)(int)ft
                : null,
            aperture: measurement.FactsConditions?.Aperture,
            bandpassCorrected: bandpassCorrected,
            geometry: null,
            uvFilter: null,
            gloss: null,
            surfaceTemperature: null,
            ambientTemperature: null,
            creationDate: sample.Properties.CreationDate,
            modificationDate: sample.Properties.ModificationDate);

        color.ColorCoordinates.AddRange(coordinates);
        return color;
    }

    /// <summary>
    /// Maps SMNX base data to an ImportedColor domain entity.
    /// Converts percent reflectance → fraction before coordinate calculation and spectral storage.
    /// </summary>
    public static ImportedColor FromSmnxBaseData(
        SmnxBaseData baseData,
        Guid jobId,
        Guid fileId,
        IReadOnlyList<IlluminantObserverEnum> illuminants,
        ICoordinateCalculator coordinateCalculator,
        CultureInfo? cultureInfo = null)
    {
        // RefTraValues are percent (0–100); coordinates and spectral storage use fraction (0–1).
        double[] rawValues = baseData.ColorData.RefTraValues ?? [];
        // Values are copied into a new array divided by 100, so 45.6 percent becomes 0.456 and the
        // source array is left unchanged; a missing value array yields an empty spectrum.
        double[] fractionValues = new double[rawValues.Length];
        for (int i = 0; i < rawValues.Length; i++)
        {
            fractionValues[i] = rawValues[i] / 100.0;
        }

        int spectralStart = baseData.MinimumWaveLength;
        // The step is derived from the wavelength range over the number of intervals using integer
        // division, so 400 to 700 with 31 values gives 300 / 30 = 10, while 32 values would give
        // 300 / 31 = 9. With zero or one value there is no interval, and the declared Pitch is
        // used instead.
        int spectralStep = rawValues.Length > 1
            ? (baseData.MaximumWaveLength - baseData.MinimumWaveLength) / (rawValues.Length - 1)
            : baseData.Pitch;

        // The stored reading holds the fraction values, matching what the coordinates were
        // computed from.
        List<ImportedSpectralReading> spectra = [new ImportedSpectralReading(fractionValues)];

        List<ImportedColorCoordinates> coordinates = coordinateCalculator.ComputeCoordinates(
            fractionValues, spectralStart, spectralStep, illuminants);

        // The one parsed timestamp is used for both the creation and the modification date.
        DateTime timestamp = ParseSmnxTimestamp(baseData, cultureInfo);

        // A missing unique id or name becomes an empty string. Instrument attributes arrive
        // trimmed or as null, and the temperature attribute is parsed with invariant culture.
        ImportedColor color = new(
            id: SequentialGuidCreator.NewGuid(),
            jobId: jobId,
            fileId: fileId,
            externalColorId: baseData.UniqueId ?? string.Empty,
            name: baseData.Name ?? string.Empty,
            sourceFormat: SourceFormatEnum.Mes,
            comment: baseData.Comment,
            spectralStart: spectralStart,
            spectralStep: spectralStep,
            spectra: spectra,
            instrumentType: GetAttribute(baseData, SmnxInstrumentAttribute.InstrumentAttribute.InstrumentName),
            instrumentSerialNumber: GetAttribute(baseData, SmnxInstrumentAttribute.InstrumentAttribute.SerialNumber),
            standardId: null,
            measurementDeviceParams: null,
            specular: null,
            viewing: null,
            uVContent: null,
            uVCutoff: null,
            geometryType: null,
            filterType: null,
            aperture: GetAttribute(baseData, SmnxInstrumentAttribute.InstrumentAttribute.MeasurementArea),
            bandpassCorrected: null,
            geometry: GetAttribute(baseData, SmnxInstrumentAttribute.InstrumentAttribute.Geometry),
            uvFilter: GetAttribute(baseData, SmnxInstrumentAttribute.InstrumentAttribute.UvSetting),
            // Gloss is double.NaN when the instrument produced no gloss reading;
            // store null rather than propagating NaN into the nullable Gloss column.
            gloss: double.IsNaN(baseData.Gloss) ? null : baseData.Gloss,
            surfaceTemperature: ParseTemperature(GetAttribute(baseData, SmnxInstrumentAttribute.InstrumentAttribute.Temperature)),
            ambientTemperature: null,
            creationDate: timestamp,
            modificationDate: timestamp);

        color.ColorCoordinates.AddRange(coordinates);
        return color;
    }

    // -------------------------------------------------------------------------
    // DTO projection methods
    // -------------------------------------------------------------------------

    /// <summary>
    /// Projects an ImportedColor to a lightweight summary DTO (no spectral data, no tolerance limits).
    /// </summary>
    /// <param name="job">The parent job — used to evaluate whether the color conditions match.</param>
    /// <param name="color">The imported color to project.</param>
    public static ImportedColorSummaryDto ToSummaryDto(
        Job job,
        ImportedColor color,
        PassFailStatusEnum passFailStatus = PassFailStatusEnum.None)
    {
        // The first coordinate entry supplies the RGB swatch. ConditionMismatch is true when the
        // job's ConditionsMatch rejects the color's measurement conditions, and IsStandard is the
        // inverse of IsBatch.
        ImportedColorCoordinates primary = color.ColorCoordinates.First();
        bool conditionsMismatch = !job.ConditionsMatch(color.GetMeasurementConditions());
        return new ImportedColorSummaryDto(
            Id: color.Id,
            ExternalColorId: color.ExternalColorId,
            Name: color.Name,
            Rgb: new ColorRgbDto(primary.RgbR, primary.RgbG, primary.RgbB),
            ConditionMismatch: conditionsMismatch,
            IsStandard: !color.IsBatch,
            PassFailStatus: passFailStatus);
    }

    /// <summary>
    /// Projects an ImportedColor and its job to the full color detail DTO.
    /// </summary>
    /// <param name="color">The imported color (must have Spectra and ColorCoordinates loaded).</param>
    /// <param name="job">The parent job (must have ToleranceLimits loaded).</param>
    public static GetColorDetailResponseDto ToColorDetailDto(ImportedColor color, Job job)
    {
        // First() throws on an empty ColorCoordinates list, so the coordinates must be loaded and
        // non-empty before this is called.
        ImportedColorCoordinates primary = color.ColorCoordinates.First();

        List<ColorCoordinatesDto> coordinatesDto = color.ColorCoordinates
            .Select(c => new ColorCoordinatesDto(c.L, c.A, c.B, c.C, c.H, c.X, c.Y, c.Z,
                c.IlluminantObserver, new ColorRgbDto(c.RgbR, c.RgbG, c.RgbB)))
            .ToList();

        // Tolerance limits are read from the job, not the color, so job.Tolerances must be loaded
        // for the list to be complete.
        IReadOnlyList<ToleranceLimitDto> toleranceLimitsDto = ToleranceLimitMapper.ToDto(job.Tolerances);

        // Geometry and filter come from GetMeasurementConditions rather than from the raw geometry
        // and filter fields, so the detail view shows the same normalized conditions that
        // ToSummaryDto compares against the job; the third element is not used here.
        var (geometry, filter, _) = color.GetMeasurementConditions();
        MeasurementConditionsDto measurementConditions = new(
            InstrumentType: color.InstrumentType,
            InstrumentSerialNumber: color.InstrumentSerialNumber,
            GeometryType: geometry,
            Aperture: color.Aperture,
            FilterType: filter,
            BandpassCorrected: color.BandpassCorrected);

        // Every reading, overwhite or overblack, is projected with the color's single start and
        // step.
        List<SpectralDataDto> spectraDto = color.Spectra
            .Select(s => new SpectralDataDto(color.SpectralStart, color.SpectralStep, s.Values))
            .ToList();

        // The stored gloss is exposed as Gloss60, and JobConditions is null when the job has no
        // MeasurementControl.
        ImportedColorDetailDto detail = new(
            Id: color.Id,
            Name: color.Name,
            Rgb: new ColorRgbDto(primary.RgbR, primary.RgbG, primary.RgbB),
            Coordinates: coordinatesDto,
            ToleranceLimits: toleranceLimitsDto,
            StandardConditions: measurementConditions,
            JobConditions: MapJobConditions(job.MeasurementControl),
            Spectra: spectraDto,
            Gloss60: color.Gloss,
            SurfaceTemperature: color.SurfaceTemperature,
            AmbientTemperature: color.AmbientTemperature,
            Notes: color.Comment);

        return new GetColorDetailResponseDto(detail);
    }

    /// <summary>
    /// Maps Job.MeasurementControl (domain enums) to MeasurementConditionsDto (Common* enums).
    /// </summary>
    internal static MeasurementConditionsDto? MapJobConditions(JobMeasurementControl? control)
    {
        // A job without measurement control yields no job conditions rather than an all-null DTO.
        if (control == null) return null;

        // Geometry: GeometryTypeEnum → CommonGeometryEnum
        CommonGeometryEnum? commonGeometry = control.GeometryType switch
        {
            GeometryTypeEnum.Wildcard                  => CommonGeometryEnum.Wildcard,
            GeometryTypeEnum.FortyFiveZero             => CommonGeometryEnum.FortyFiveZero,
            GeometryTypeEnum.D8Sci                     => CommonGeometryEnum.D8Sci,
            GeometryTypeEnum.D8Sce                     => CommonGeometryEnum.D8Sce,
            GeometryTypeEnum.D8SciSce                  => CommonGeometryEnum.D8SciSce,
            GeometryTypeEnum.Transmission              => CommonGeometryEnum.Transmission,
            GeometryTypeEnum.D8                        => CommonGeometryEnum.D8,
            GeometryTypeEnum.ZeroZero                  => CommonGeometryEnum.ZeroZero,
            GeometryTypeEnum.DZero                     => CommonGeometryEnum.DZero,
            GeometryTypeEnum.Ma3Circular               => CommonGeometryEnum.Ma3Circular,
            GeometryTypeEnum.Ma4Circular               => CommonGeometryEnum.Ma4Circular,
            GeometryTypeEnum.Ma5Planar                 => CommonGeometryEnum.Ma5Planar,
            GeometryTypeEnum.Ma6Planar                 => CommonGeometryEnum.Ma6Planar,
            _                                          => null
        };

        // Filter: MeasuringModeEnum → CommonFilterEnum
        CommonFilterEnum? commonFilter = control.MeasuringMode switch
        {
            MeasuringModeEnum.Wildcard                      => CommonFilterEnum.Wildcard,
            MeasuringModeEnum.M0                            => CommonFilterEnum.M0,
            MeasuringModeEnum.M1                            => CommonFilterEnum.M1,
            MeasuringModeEnum.M2_400                        => CommonFilterEnum.M2_400,
            MeasuringModeEnum.M2_420                        => CommonFilterEnum.M2_420,
            MeasuringModeEnum.M2_460                        => CommonFilterEnum.M2_460,
            MeasuringModeEnum.M3                            => CommonFilterEnum.M3,
            _                                             => null
        };

        // Job control carries only geometry, measuring mode and aperture, so the instrument fields
        // and bandpass correction are always null here.
        return new MeasurementConditionsDto(
            InstrumentType: null,
            InstrumentSerialNumber: null,
            GeometryType: commonGeometry,
            Aperture: control.Aperture,
            FilterType: commonFilter,
            BandpassCorrected: null);
    }

    // -------------------------------------------------------------------------
    // Private helpers
    // -------------------------------------------------------------------------

    private static string? ParseDeviceParam(string? raw, string key)
    {
        // The raw string is a comma-separated list of key:value tokens, and null or empty input
        // yields null without splitting.
        if (string.IsNullOrEmpty(raw)) return null;
        string prefix = key + ":";
        // Tokens are not trimmed before the prefix test, the key match ignores case, and the first
        // matching token wins. For example, "Geometry:X,MeasArea: 6" with key "MeasArea" yields
        // "6".
        foreach (ReadOnlySpan<char> token in raw.Split(','))
        {
            if (token.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                // Only the value part is trimmed, and a key with an empty value returns null
                // instead of an empty string.
                string value = token[prefix.Length..].Trim().ToString();
                return value.Length > 0 ? value : null;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null for null, unparseable or non-finite input. Invariant culture with
    /// NumberStyles.Float accepts "23.5" and "2.35E1" but rejects "23,5", because thousands
    /// separators are not allowed.
    /// </summary>
    private static double? ParseTemperature(string? value)
    {
        if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double result)
            || !double.IsFinite(result))
        {
            return null;
        }

        return result;
    }

    private static string? GetAttribute(SmnxBaseData baseData, SmnxInstrumentAttribute.InstrumentAttribute id)
    {
        // Returns null when the attribute is absent, null or whitespace, and otherwise the trimmed
        // setting, so callers never get surrounding blanks.
        return baseData.InstrumentAttributeList.TryGetValue(id, out SmnxInstrumentAttribute? attr) &&
               !string.IsNullOrWhiteSpace(attr?.SettingsString)
            ? attr.SettingsString.Trim()
            : null;
    }

    /// <summary>
    /// Extracts the measurement timestamp from SMNX instrument attributes.
    /// Falls back to <see cref="DateTime.UtcNow"/> when the attribute is absent or unparseable.
    /// </summary>
    private static DateTime ParseSmnxTimestamp(SmnxBaseData baseData, CultureInfo? cultureInfo)
    {
        // A missing or blank timestamp attribute skips parsing and goes straight to the UTC
        // fallback.
        if (baseData.InstrumentAttributeList.TryGetValue(
                SmnxInstrumentAttribute.InstrumentAttribute.Timestamp,
                out SmnxInstrumentAttribute? attr) &&
            !string.IsNullOrWhiteSpace(attr.SettingsString))
        {
            // The caller's culture is tried first, or invariant culture when none is given.
            // DateTimeStyles.None applies no conversion to UTC, unlike the UtcNow fallback.
            CultureInfo culture = cultureInfo ?? CultureInfo.InvariantCulture;
            if (DateTime.TryParse(attr.SettingsString, culture, DateTimeStyles.None, out DateTime parsed))
            {
                return parsed;
            }

            // Fall back to the current culture
            if (DateTime.TryParse(attr.SettingsString, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
            {
                return parsed;
            }
        }

        // Reached when no timestamp can be read, so an unreadable timestamp gives the import time
        // instead of failing.
        return DateTime.UtcNow;
    }
}

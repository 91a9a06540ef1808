/*
 * Builds domain BatchMeasurement objects from three kinds of input: an imported color record, a
 * pair of over-white/over-black readings with an instrument condition DTO, or a pair of SCI and
 * SCE readings. Each builder turns raw reflectance arrays into Spectrum objects, using
 * SpectrumConditionMapper to translate geometry and filter into domain enums. Each builder also
 * converts the imported coordinates through the private ToColorCoordinates overloads. Every result
 * is a single measurement with sequence number 1 and pass/fail status None. A separate public
 * helper projects imported coordinates into DTOs.
 */
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Mappers;

public static class BatchMapper
{
    /// <summary>
    /// Maps the first spectrum to the over-white slot and, when present, the second to the
    /// over-black slot; any further spectra are not read. Both spectra get the same geometry,
    /// measuring mode, aperture and specular component, all taken from the color's measurement
    /// conditions.
    /// </summary>
    public static BatchMeasurement FromImportedColor(Guid jobId, ImportedColor color, string? measurementName)
    {
        // Rejects a color with no spectra before anything else, because index 0 is read
        // unconditionally below.
        if (color.Spectra.Count == 0)
        {
            throw new EmptyMeasurementSpectrumException(nameof(color.Spectra));
        }

        var colorCoordinates = ToColorCoordinates(color.ColorCoordinates);

        // The conditions are read once and reused for both spectra. A null geometry falls back to
        // the enum's default value through GetValueOrDefault, and a null filter falls back to the
        // Wildcard filter.
        var (geometry, filter, aperture) = color.GetMeasurementConditions();

        var specularComponent = SpectrumConditionMapper.ToSpecularComponent(geometry);

        var specularComponentIncluded = new Spectrum(
            color.Spectra[0].Values,
            SpectrumConditionMapper.ToGeometryTypeEnum(geometry.GetValueOrDefault()),
            SpectrumConditionMapper.ToMeasuringModeEnum(filter ?? Domain.Models.ImportedColorAggregate.Enumerations.CommonFilterEnum.Wildcard),
            aperture!, specularComponent);

        Spectrum? specularComponentExcluded = color.Spectra.Count > 1
            ? new Spectrum(color.Spectra[1].Values,
                SpectrumConditionMapper.ToGeometryTypeEnum(geometry.GetValueOrDefault()),
                SpectrumConditionMapper.ToMeasuringModeEnum(filter ?? Domain.Models.ImportedColorAggregate.Enumerations.CommonFilterEnum.Wildcard),
                aperture!, specularComponent)
            : null;

        // Imported coordinates go only to the over-white side, so the over-black coordinate list
        // is always empty here, even when a second spectrum exists. Viewing, device parameters and
        // instrument data are copied straight from the imported color.
        return new BatchMeasurement(
            jobId: jobId,
            sequenceNumber: 1,
            name: measurementName,
            reflectanceSpectrumOverWhite: [specularComponentIncluded],
            reflectanceSpectrumOverBlack: specularComponentExcluded != null ? [specularComponentExcluded] : [],
            colorCoordinatesOverWhite: colorCoordinates,
            colorCoordinatesOverBlack: [],
            passFailStatus: PassFailStatusEnum.None,
            viewing: color.Viewing,
            measurementDeviceParams: color.MeasurementDeviceParams,
            serialNumber: color.InstrumentSerialNumber,
            instrumentType: color.InstrumentType,
            gloss: color.Gloss,
            surfaceTemperature: color.SurfaceTemperature,
            ambientTemperature: color.AmbientTemperature);
    }

    /// <summary>
    /// Every spectrum shares the geometry, filter, aperture and specular component derived from
    /// factsCondition. A null over-black spectrum or a null over-black coordinate list yields an
    /// empty list on that side rather than null. Viewing and device parameters are always null
    /// here.
    /// </summary>
    public static BatchMeasurement FromMeasurement(Guid jobId, double[]? spectrumOverWhite, double[]? spectrumOverBlack, IReadOnlyList<ImportedColorCoordinates> coordinatesOverWhite, IReadOnlyList<ImportedColorCoordinates>? coordinatesOverBlack, TorvadexFactsConditionDto factsCondition, string measurementName, double? gloss = null, double? surfaceTemperature = null, double? ambientTemperature = null)
    {
        var specularComponentIncluded = new Spectrum(
            spectrumOverWhite!,
            SpectrumConditionMapper.ToGeometryTypeEnum(factsCondition.GeometryType),
            SpectrumConditionMapper.ToMeasuringModeEnum(factsCondition.FilterType),
            factsCondition.Aperture,
            SpectrumConditionMapper.ToSpecularComponent(factsCondition.GeometryType));

        Spectrum? specularComponentExcluded = spectrumOverBlack != null
            ? new Spectrum(
                spectrumOverBlack,
                SpectrumConditionMapper.ToGeometryTypeEnum(factsCondition.GeometryType),
                SpectrumConditionMapper.ToMeasuringModeEnum(factsCondition.FilterType),
                factsCondition.Aperture,
                SpectrumConditionMapper.ToSpecularComponent(factsCondition.GeometryType))
            : null;
        return new BatchMeasurement(
            jobId: jobId,
            sequenceNumber: 1,
            name: measurementName,
            reflectanceSpectrumOverWhite: [specularComponentIncluded],
            reflectanceSpectrumOverBlack: specularComponentExcluded != null ? [specularComponentExcluded] : [],
            colorCoordinatesOverWhite: ToColorCoordinates(coordinatesOverWhite),
            colorCoordinatesOverBlack: coordinatesOverBlack != null ? ToColorCoordinates(coordinatesOverBlack) : [],
            passFailStatus: PassFailStatusEnum.None,
            viewing: null,
            measurementDeviceParams: null,
            serialNumber: factsCondition.InstrumentSerialNumber,
            instrumentType: factsCondition.InstrumentType,
            gloss: gloss,
            surfaceTemperature: surfaceTemperature,
            ambientTemperature: ambientTemperature);
    }

    /// <summary>
    /// Both readings land on the over-white side, and the geometry is fixed to D8Sci and D8Sce
    /// rather than taken from the condition's GeometryType. Only the filter and aperture come from
    /// factsCondition, and the over-black lists stay empty.
    /// </summary>
    public static BatchMeasurement FromSciSceMeasurement(
        Guid jobId,
        double[] spectrumSci,
        double[] spectrumSce,
        IReadOnlyList<ImportedColorCoordinates> coordinatesSci,
        IReadOnlyList<ImportedColorCoordinates> coordinatesSce,
        TorvadexFactsConditionDto factsCondition,
        string measurementName,
        double? gloss = null,
        double? surfaceTemperature = null,
        double? ambientTemperature = null)
    {
        var measuringMode = SpectrumConditionMapper.ToMeasuringModeEnum(factsCondition.FilterType);
        var aperture = factsCondition.Aperture;

        // The spectrum list holds SCI first and SCE second. Coordinates are tagged with their
        // specular component and concatenated, SCI entries before SCE, so two entries per side
        // yield four in that order.
        return new BatchMeasurement(
            jobId: jobId,
            sequenceNumber: 1,
            name: measurementName,
            reflectanceSpectrumOverWhite:
            [
                new Spectrum(spectrumSci, GeometryTypeEnum.D8Sci, measuringMode, aperture, SpecularComponentEnum.Sci),
                new Spectrum(spectrumSce, GeometryTypeEnum.D8Sce, measuringMode, aperture,
                    SpecularComponentEnum.Sce)
            ],
            reflectanceSpectrumOverBlack: [],
            colorCoordinatesOverWhite:
            [
                ..ToColorCoordinates(coordinatesSci, SpecularComponentEnum.Sci),
                ..ToColorCoordinates(coordinatesSce, SpecularComponentEnum.Sce)
            ],
            colorCoordinatesOverBlack: [],
            passFailStatus: PassFailStatusEnum.None,
            viewing: null,
            measurementDeviceParams: null,
            serialNumber: factsCondition.InstrumentSerialNumber,
            instrumentType: factsCondition.InstrumentType,
            gloss: gloss,
            surfaceTemperature: surfaceTemperature,
            ambientTemperature: ambientTemperature);
    }

    /// <summary>
    /// Projects each imported coordinate into a DTO, grouping the three RGB channels into a nested
    /// ColorRgbDto; an empty input gives an empty list.
    /// </summary>
    public static IReadOnlyList<ColorCoordinatesDto> ToColorCoordinatesDtos(IEnumerable<ImportedColorCoordinates> coordinates)
    {
        List<ColorCoordinatesDto> colorCoordinateDtos = [];

        colorCoordinateDtos.AddRange(coordinates.Select(c =>
            new ColorCoordinatesDto(c.L, c.A, c.B, c.C, c.H, c.X, c.Y, c.Z,
                c.IlluminantObserver,
                new ColorRgbDto(c.RgbR, c.RgbG, c.RgbB))));

        return [.. colorCoordinateDtos];
    }

    /// <summary>
    /// Tags every converted coordinate with the given specular component, so the SCI and SCE sets
    /// can still be told apart after concatenation.
    /// </summary>
    private static List<Domain.Models.JobAggregate.ColorCoordinates> ToColorCoordinates(
        IEnumerable<ImportedColorCoordinates> coordinates,
        SpecularComponentEnum? component) =>
        coordinates.Select(c => new Domain.Models.JobAggregate.ColorCoordinates(
            c.L, c.A, c.B, c.C, c.H, c.X,
            c.Y, c.Z, c.IlluminantObserver,
            c.RgbR, c.RgbG, c.RgbB,
            component)).ToList();

    /// <summary>
    /// Uses the constructor form without a specular component argument, for builders whose
    /// coordinates are not split by component.
    /// </summary>
    private static List<Domain.Models.JobAggregate.ColorCoordinates> ToColorCoordinates(
        IEnumerable<ImportedColorCoordinates> coordinates) =>
        coordinates.Select(c => new Domain.Models.JobAggregate.ColorCoordinates(
            c.L, c.A, c.B, c.C, c.H, c.X,
            c.Y, c.Z, c.IlluminantObserver,
            c.RgbR, c.RgbG, c.RgbB)).ToList();
}

/*
 * Converts imported color data and raw instrument readings into TargetMeasurement objects from
 * three input shapes: an ImportedColor, readings over white and optionally over black with a
 * conditions DTO, or paired SCI/SCE readings with a conditions DTO. Each path wraps the raw
 * reflectance arrays in Spectrum objects that carry geometry, measuring mode, aperture and
 * specular component. Imported coordinates are converted through the private ToColorCoordinates
 * overloads, and everything is then handed to the TargetMeasurement constructor. Geometry and
 * filter conversions are delegated to SpectrumConditionMapper, and the public methods share no
 * state.
 */
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Mappers;

/// <summary>
/// Static mapper for converting imported color data to target measurements.
/// </summary>
public static class TargetColorMapper
{
    /// <summary>
    /// Builds a target measurement from an imported color, extracting spectra and coordinates.
    /// </summary>
    /// <param name="color">The imported color to convert.</param>
    /// <returns>A populated <see cref="TargetMeasurement"/>.</returns>
    /// <exception cref="EmptyMeasurementSpectrumException">Thrown when the imported color has no spectra.</exception>
    public static TargetMeasurement FromImportedColor(ImportedColor color)
    {
        // Index 0 is read below, so an empty spectra list is rejected up front instead of failing
        // later with an index error.
        if (color.Spectra.Count == 0)
        {
            throw new EmptyMeasurementSpectrumException(nameof(color.Spectra));
        }

        // Imported coordinates carry no specular component here, so the one-argument overload tags
        // each with null.
        var coordinates = ToColorCoordinates(color.ColorCoordinates);
        // Geometry and filter may be absent. A missing geometry becomes the enum default through
        // GetValueOrDefault and a missing filter falls back to M1, while ToSpecularComponent still
        // receives the raw nullable geometry.
        var (geometry, filter, aperture) = color.GetMeasurementConditions();

        var targetSpectrum = new Spectrum(
            color.Spectra[0].Values,
            SpectrumConditionMapper.ToGeometryTypeEnum(geometry.GetValueOrDefault()),
            SpectrumConditionMapper.ToMeasuringModeEnum(filter ?? CommonFilterEnum.M1),
            aperture,
            SpectrumConditionMapper.ToSpecularComponent(geometry));

        // A second spectrum, when present, is treated as the over-black reading and gets the same
        // conditions as the first. Spectra past index 1 are ignored, so three imported spectra
        // give one over-white and one over-black spectrum.
        var secondSpectrum = color.Spectra.Count > 1
            ? new Spectrum(
                color.Spectra[1].Values,
                SpectrumConditionMapper.ToGeometryTypeEnum(geometry.GetValueOrDefault()),
                SpectrumConditionMapper.ToMeasuringModeEnum(filter ?? CommonFilterEnum.M1),
                aperture,
                SpectrumConditionMapper.ToSpecularComponent(geometry))
            : null;

        var spectra = new[] { targetSpectrum }.AsReadOnly();
        // The cast gives both branches of the conditional the common IReadOnlyList<Spectrum> type.
        var spectraOverBlack = secondSpectrum != null
            ? new[] { secondSpectrum }.AsReadOnly()
            : Array.Empty<Spectrum>() as IReadOnlyList<Spectrum>;

        // All coordinates go to the over-white side. The over-black coordinate list is always
        // empty on this path, even when a second spectrum exists.
        return new TargetMeasurement(
            reflectanceSpectrumOverWhite: spectra,
            reflectanceSpectrumOverBlack: spectraOverBlack,
            colorCoordinatesOverWhite: coordinates,
            colorCoordinatesOverBlack: new List<ColorCoordinates>(),
            viewing: color.Viewing,
            measurementDeviceParams: color.MeasurementDeviceParams,
            serialNumber: color.InstrumentSerialNumber,
            instrumentType: color.InstrumentType,
            gloss: color.Gloss,
            surfaceTemperature: color.SurfaceTemperature,
            ambientTemperature: color.AmbientTemperature);
    }

    /// <summary>
    /// Builds a target measurement from spectrum and coordinate data measured over white and, optionally, over black.
    /// </summary>
    /// <param name="spectrumOverWhite">Spectrum over white backing (required).</param>
    /// <param name="spectrumOverBlack">Spectrum over black backing, or <c>null</c> if not available.</param>
    /// <param name="coordinatesOverWhite">Color coordinates over white.</param>
    /// <param name="coordinatesOverBlack">Color coordinates over black.</param>
    /// <param name="factsCondition">Measurement conditions and instrument information.</param>
    /// <param name="gloss">Optional gloss measurement value.</param>
    /// <param name="surfaceTemperature">Optional surface temperature value.</param>
    /// <param name="ambientTemperature">Optional ambient temperature value.</param>
    /// <returns>A populated <see cref="TargetMeasurement"/>.</returns>
    public static TargetMeasurement FromMeasurement(
        double[] spectrumOverWhite,
        double[]? spectrumOverBlack,
        IReadOnlyList<ImportedColorCoordinates> coordinatesOverWhite,
        IReadOnlyList<ImportedColorCoordinates> coordinatesOverBlack,
        Dtos.TorvadexFactsConditionDto factsCondition,
        double? gloss = null,
        double? surfaceTemperature = null,
        double? ambientTemperature = null)
    {
        // Every spectrum built here takes its geometry, mode and aperture from the single
        // conditions DTO, so the white and black readings always share measurement conditions.
        var overWhiteGeometry = SpectrumConditionMapper.ToGeometryTypeEnum(factsCondition.GeometryType);
        var measuringMode = SpectrumConditionMapper.ToMeasuringModeEnum(factsCondition.FilterType);

        var spectrumWhite = new Spectrum(
            spectrumOverWhite,
            overWhiteGeometry,
            measuringMode,
            factsCondition.Aperture,
            SpectrumConditionMapper.ToSpecularComponent(factsCondition.GeometryType));

        // A null black reading produces an empty over-black list rather than a null one.
        var spectrumBlack = spectrumOverBlack != null
            ? new Spectrum(
                spectrumOverBlack,
                SpectrumConditionMapper.ToGeometryTypeEnum(factsCondition.GeometryType),
                measuringMode,
                factsCondition.Aperture,
                SpectrumConditionMapper.ToSpecularComponent(factsCondition.GeometryType))
            : null;

        var spectra = new[] { spectrumWhite }.AsReadOnly();
        var spectraOverBlack = spectrumBlack != null
            ? new[] { spectrumBlack }.AsReadOnly()
            : Array.Empty<Spectrum>() as IReadOnlyList<Spectrum>;

        var colorCoordinatesOverWhite = ToColorCoordinates(coordinatesOverWhite);
        // A null over-black coordinate list is tolerated and becomes an empty list.
        var colorCoordinatesOverBlack = coordinatesOverBlack != null
            ? ToColorCoordinates(coordinatesOverBlack)
            : new List<ColorCoordinates>();

        // This input has no viewing or device parameters, so those are left null, and the
        // instrument identity is taken from the conditions DTO.
        return new TargetMeasurement(
            reflectanceSpectrumOverWhite: spectra,
            reflectanceSpectrumOverBlack: spectraOverBlack,
            colorCoordinatesOverWhite: colorCoordinatesOverWhite,
            colorCoordinatesOverBlack: colorCoordinatesOverBlack,
            viewing: null,
            measurementDeviceParams: null,
            serialNumber: factsCondition.InstrumentSerialNumber,
            instrumentType: factsCondition.InstrumentType,
            gloss: gloss,
            surfaceTemperature: surfaceTemperature,
            ambientTemperature: ambientTemperature);
    }

    /// <summary>
    /// Builds a target measurement from SCI/SCE spectrum and coordinate data.
    /// </summary>
    /// <param name="spectrumSci">Specular-component-included spectrum.</param>
    /// <param name="spectrumSce">Specular-component-excluded spectrum.</param>
    /// <param name="coordinatesSci">Color coordinates for SCI geometry.</param>
    /// <param name="coordinatesSce">Color coordinates for SCE geometry.</param>
    /// <param name="factsCondition">Measurement conditions and instrument information.</param>
    /// <param name="gloss">Optional gloss measurement value.</param>
    /// <param name="surfaceTemperature">Optional surface temperature value.</param>
    /// <param name="ambientTemperature">Optional ambient temperature value.</param>
    /// <returns>A populated <see cref="TargetMeasurement"/>.</returns>
    public static TargetMeasurement FromSciSceMeasurement(
        double[] spectrumSci,
        double[] spectrumSce,
        IReadOnlyList<ImportedColorCoordinates> coordinatesSci,
        IReadOnlyList<ImportedColorCoordinates> coordinatesSce,
        Dtos.TorvadexFactsConditionDto factsCondition,
        double? gloss = null,
        double? surfaceTemperature = null,
        double? ambientTemperature = null)
    {
        // Only the filter and aperture come from the conditions DTO. Its geometry type is not
        // consulted, because each spectrum is fixed to D8 SCI or D8 SCE.
        var measuringMode = SpectrumConditionMapper.ToMeasuringModeEnum(factsCondition.FilterType);
        var spectra = new[]
        {
            new Spectrum(spectrumSci, GeometryTypeEnum.D8Sci, measuringMode, factsCondition.Aperture, SpecularComponentEnum.Sci),
            new Spectrum(spectrumSce, GeometryTypeEnum.D8Sce, measuringMode, factsCondition.Aperture, SpecularComponentEnum.Sce),
        }.AsReadOnly();
        var spectraOverBlack = Array.Empty<Spectrum>();

        // Tagging each coordinate with its component keeps SCI and SCE entries distinguishable
        // once they are merged into one list.
        var sciConvertedCoords = ToColorCoordinates(coordinatesSci, SpecularComponentEnum.Sci);
        var sceConvertedCoords = ToColorCoordinates(coordinatesSce, SpecularComponentEnum.Sce);

        // The merged list holds the SCI coordinates followed by the SCE coordinates. For example,
        // 2 SCI and 3 SCE entries give capacity and count 5, with indices 0–1 filled from SCI and
        // 2–4 from SCE.
        var colorCoordinatesOverWhite = new List<ColorCoordinates>(sciConvertedCoords.Count + sceConvertedCoords.Count);
        // Pre-size the destination list before copying both source spans into it.
        System.Runtime.InteropServices.CollectionsMarshal.SetCount(colorCoordinatesOverWhite, sciConvertedCoords.Count + sceConvertedCoords.Count);
        // AsSpan exposes the backing array only up to Count, which is why the count is set first.
        // With Count still 0 the span would be empty and CopyTo would throw.
        var combined = System.Runtime.InteropServices.CollectionsMarshal.AsSpan(colorCoordinatesOverWhite);

        var src = System.Runtime.InteropServices.CollectionsMarshal.AsSpan(sciConvertedCoords);
        src.CopyTo(combined[..src.Length]);
        // Advancing the span past the copied SCI block makes the SCE copy land directly after it.
        combined = combined[src.Length..];

        src = System.Runtime.InteropServices.CollectionsMarshal.AsSpan(sceConvertedCoords);
        src.CopyTo(combined[..src.Length]);

        var colorCoordinatesOverBlack = new List<ColorCoordinates>();

        return new TargetMeasurement(
            reflectanceSpectrumOverWhite: spectra,
            reflectanceSpectrumOverBlack: spectraOverBlack,
            colorCoordinatesOverWhite: colorCoordinatesOverWhite,
            colorCoordinatesOverBlack: colorCoordinatesOverBlack,
            viewing: null,
            measurementDeviceParams: null,
            serialNumber: factsCondition.InstrumentSerialNumber,
            instrumentType: factsCondition.InstrumentType,
            gloss: gloss,
            surfaceTemperature: surfaceTemperature,
            ambientTemperature: ambientTemperature);
    }

    /// <summary>
    /// Materialises the conversion into a List, which the SCI/SCE path needs for
    /// CollectionsMarshal.AsSpan. Each imported entry maps field for field, with the given
    /// component attached.
    /// </summary>
    private static List<ColorCoordinates> ToColorCoordinates(
        IEnumerable<ImportedColorCoordinates> coordinates,
        SpecularComponentEnum? component)
    {
        return coordinates.Select(c => new ColorCoordinates(
            c.L, c.A, c.B, c.C, c.H, c.X, c.Y, c.Z,
            c.IlluminantObserver, c.RgbR, c.RgbG, c.RgbB,
            component)).ToList();
    }

    /// <summary>
    /// Uses the same field mapping with no specular component, for paths where spectra are not
    /// split into SCI and SCE.
    /// </summary>
    private static List<ColorCoordinates> ToColorCoordinates(
        IEnumerable<ImportedColorCoordinates> coordinates)
    {
        return coordinates.Select(c => new ColorCoordinates(
            c.L, c.A, c.B, c.C, c.H, c.X, c.Y, c.Z,
            c.IlluminantObserver, c.RgbR, c.RgbG, c.RgbB,
            null)).ToList();
    }
}

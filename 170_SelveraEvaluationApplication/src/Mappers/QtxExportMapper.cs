/*
 * Turns a target color or a single batch measurement into a QTX export DTO with the color id,
 * name, dates, spectral curve, device parameters and a Viewing text. Both public methods use the
 * fixed 360/10 spectral grid and call ResolveViewing. ResolveViewing keeps a stored Viewing and
 * otherwise builds one from the spectrum's geometry, filter and aperture. The geometry is mapped
 * before the filter, so an unsupported geometry throws UnsupportedMeasurementConditionException
 * before the filter is checked. The class holds no state.
 */
using System;
using System.Linq;
using Selratia.ImportExportTools.Abstractions.Dtos.Qtx;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Mappers;

public static class QtxExportMapper
{

    /// <summary>
    /// Wavelength of the first spectral value written; the values are taken to follow on a regular
    /// grid from here.
    /// </summary>
    private const int SpectralStart = 360;
    /// <summary>
    /// Step between neighbouring spectral values, so value k (0-based) sits at 360 + 10k; for
    /// example, index 4 sits at 400.
    /// </summary>
    private const int SpectralWidth = 10;
    public static QtxStandardColorDto ToStandardDto(TargetColor target)
    {

        // A target with no over-white reflectance values gets a null spectrum. That leads to an
        // empty SpectralValues array, and the Viewing is either the stored one or an empty string.
        Spectrum spectrum = target.Measurement.ReflectanceSpectrumOverWhite.Count > 0 ? target.Measurement.GetSpectrumOverWhite() : null;

        // An external id that is null or not a GUID is exported as Guid.Empty rather than failing.
        Guid colorId = Guid.TryParse(target.ExternalColorId, out Guid parsed) ? parsed : Guid.Empty;

        // The dates are wrapped with a zero offset, so they are exported as UTC values; Notes and
        // the device parameters fall back to empty strings when null.
        return new QtxStandardColorDto
        {
            ColorId = colorId,
            Name = target.ColorName,
            Comment = target.Notes ?? string.Empty,
            CreationDate = new DateTimeOffset(target.CreationDate, TimeSpan.Zero),
            ModificationDate = new DateTimeOffset(target.ModificationDate, TimeSpan.Zero),

            Measurement = new QtxColorMeasurementDto
            {
                SpectralData = new QtxSpectralDataDto
                {
                    Start = SpectralStart,
                    Width = SpectralWidth,
                    SpectralValues = spectrum?.ReflectanceCurve ?? Array.Empty<double>()
                },
                Viewing = ResolveViewing(target.Measurement.Viewing, spectrum),
            },
            MeasurementDeviceParams = target.Measurement.MeasurementDeviceParams ?? string.Empty,
        };
    }

    /// <summary>
    /// Unlike ToStandardDto, this method does not check for an empty over-white spectrum: it
    /// fetches the spectrum and reads its curve directly. Comment is always empty and Status is
    /// always null.
    /// </summary>
    public static QtxBatchColorDto ToBatchDto(Batch batch, BatchMeasurement measurement)
    {

        Spectrum spectrum = measurement.GetSpectrumOverWhite();

        Guid colorId = Guid.TryParse(batch.ExternalColorId, out Guid parsed) ? parsed : Guid.Empty;

        return new QtxBatchColorDto
        {
            ColorId = colorId,
            Name = measurement.Name,
            Comment = string.Empty,
            CreationDate = new DateTimeOffset(batch.CreationDate, TimeSpan.Zero),
            ModificationDate = new DateTimeOffset(batch.ModificationDate, TimeSpan.Zero),
            Status = null,

            Measurement = new QtxColorMeasurementDto
            {

                SpectralData = new QtxSpectralDataDto
                {

                    Start = SpectralStart,
                    Width = SpectralWidth,
                    SpectralValues = spectrum.ReflectanceCurve,

                },
                Viewing = ResolveViewing(measurement.Viewing, spectrum),
            },
            MeasurementDeviceParams = measurement.MeasurementDeviceParams ?? string.Empty,
        };

    }

    /// <summary>
    /// Returns the stored viewing when present; otherwise builds one from the spectrum,
    /// or an empty string when there is no spectrum.
    /// </summary>
    private static string ResolveViewing(string storedViewing, Spectrum spectrum)
        => string.IsNullOrWhiteSpace(storedViewing)
            ? (spectrum is null ? string.Empty : BuildViewing(spectrum.Geometry, spectrum.Filter, spectrum.Aperture))
            : storedViewing;

    /// <summary>
    /// Builds a QTX Viewing token from the measurement conditions. 
    /// </summary>
    private static string BuildViewing(GeometryTypeEnum geometry, MeasuringModeEnum filter, string aperture)
    {
        (string spectrumType, string specular) = MapGeometry(geometry);
        // MapFilter accepts only M0, M1 and the three M2 modes; M3 or Wildcard throws.
        string uv = MapFilter(filter);

        return ComposeViewing(spectrumType, aperture, specular, uv);
    }

    /// <summary>
    /// Joins the non-empty tokens with single spaces in the order type, aperture, specular, UV. For
    /// example, D8Sci with aperture " AP " and M2_420 gives "%R AP SCI UV 420", and Transmission
    /// with no aperture and M0 gives "%T UV Inc".
    /// </summary>
    private static string ComposeViewing(string spectrumType, string area, string specular, string uv)
    {
        // A blank aperture becomes null, so the filter below drops it instead of leaving a double
        // space.
        string areaToken = string.IsNullOrWhiteSpace(area) ? null : area.Trim();
        return string.Join(' ', new[] { spectrumType, areaToken, specular, uv }.Where(p => !string.IsNullOrEmpty(p)));
    }

    /// <summary>
    /// Maps the domain geometry to QTX spectrum type + specular tokens:
    /// D8 SCI/SCE -> %R (with the SCI/SCE suffix); Transmittance -> %T (no specular).
    /// A null specular means the geometry has no reflectance-style suffix. 
    /// </summary>
    private static (string spectrumType, string specular) MapGeometry(GeometryTypeEnum geometry)
        => geometry switch
        {
            GeometryTypeEnum.D8Sci => ("%R", "SCI"),
            GeometryTypeEnum.D8Sce => ("%R", "SCE"),
            GeometryTypeEnum.Transmission => ("%T", null),
            _ => throw new UnsupportedMeasurementConditionException($"geometry type '{geometry}'")
        };

    private static string MapFilter(MeasuringModeEnum filter)
        => filter switch
        {
            MeasuringModeEnum.M0 => "UV Inc",
            MeasuringModeEnum.M1 => "UV Cal",
            MeasuringModeEnum.M2_400 => "UV 400",
            MeasuringModeEnum.M2_420 => "UV 420",
            MeasuringModeEnum.M2_460 => "UV 460",
            _ => throw new UnsupportedMeasurementConditionException($"filter type '{filter}'")
        };
}

namespace Selvera.Evaluation.Application.Dtos.Responses;

/// <summary>
/// Detail view of a single imported color including optional spectral data.
/// </summary>
public record ImportedColorDetailDto(
    Guid? Id,
    string Name,
    ColorRgbDto Rgb,
    IReadOnlyList<ColorCoordinatesDto> Coordinates,
    IReadOnlyList<ToleranceLimitDto> ToleranceLimits,
    MeasurementConditionsDto StandardConditions,
    MeasurementConditionsDto JobConditions,
    IReadOnlyList<SpectralDataDto> Spectra,
    double? Gloss60,
    double? SurfaceTemperature,
    double? AmbientTemperature,
    string? Notes);

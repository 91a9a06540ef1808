using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos.Responses
{
    /// <summary>
    /// A single specular component of a measured color, with
    /// its RGB value, coordinates and optional spectral data.
    /// </summary>
    public record MeasuredColorComponentDto(
        SpecularComponentEnum? SpecularComponent,
        ColorRgbDto? Rgb,
        IReadOnlyList<ColorCoordinatesDto> Coordinates,
        IReadOnlyList<SpectralDataDto> Spectra);

    /// <summary>
    /// Detail view of a sample/comparison measured color including all of its
    /// component measurements.
    /// </summary>
    public record MeasuredColorDetailDto(
        Guid? Id,
        string? Name,
        IReadOnlyList<MeasuredColorComponentDto> Components,
        IReadOnlyList<ToleranceLimitDto> ToleranceLimits,
        MeasurementConditionsDto? StandardConditions,
        MeasurementConditionsDto? JobConditions,
        double? Gloss60,
        double? SurfaceTemperature,
        double? AmbientTemperature,
        string? Notes);
}

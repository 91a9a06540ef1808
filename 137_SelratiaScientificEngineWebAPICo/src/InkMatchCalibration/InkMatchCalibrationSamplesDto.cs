using System.Collections.Immutable;
using System.Text.Json.Serialization;
namespace Selratia.ScientificEngine.WebAPI.Contracts.InkMatchCalibration;

/// <summary>
/// Represents a set of calibration samples together with their spectrum format.
/// </summary>
public abstract record InkMatchCalibrationSamplesDto
{
    /// <summary>
    /// Gets the reflectance measurement format of the samples.
    /// </summary>
    public required SpectrumFormatDto SpectrumFormat { get; init; }
    /// <summary>
    /// Gets the calibration samples.
    /// </summary>
    public required IReadOnlyList<InkMatchCalibrationSampleDto> Samples { get; init; }
}

using System;

namespace Selratia.ScientificEngine.Abstractions;

/// <param name="guid">The unique identifier for the calibration sample.</param>
/// <param name="number_of_measurements">number of measurements for the given sample</param>
/// <param name="remission_over_white">The remission spectrum of the sample over a white background.</param>
/// <param name="remission_over_black">The remission spectrum of the sample over a black background.</param>
/// <param name="contrast">The contrast value of the given light.</param>
/// <param name="contrast_fit">The contrast fit of the given prediction.</param>
public record CalibrationSampleFitDto(Guid guid, int number_of_measurements, SpectralFitDto remission_over_white, SpectralFitDto remission_over_black, double contrast, double contrast_fit)
{
}

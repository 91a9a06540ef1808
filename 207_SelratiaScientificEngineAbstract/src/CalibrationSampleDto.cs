using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions;

/// <summary> Represents a calibration sample, including its color information. </summary>
/// <param name="config">The sample configuration.</param>
/// <param name="guid">The unique identifier of the sample.</param>
/// <param name="pigments">The list of pigments in the sample.</param>
/// <param name="substrate_index">The index of the substrate used in the sample.</param>
/// <param name="used">Indicates whether the sample has been used.</param>
/// <param name="number_of_measurements">The number of measurements taken for the sample.</param>
/// <param name="remission_over_white">The remission values of the sample over a white background, measured across wavelengths.</param>
/// <param name="remission_over_black">The remission values of the sample over a black background, measured across wavelengths.</param>
/// <param name="is_transparent">Indicates whether the sample is optically transparent.</param>
public record CalibrationSampleDto(SampleConfigDto config, Guid guid, List<ComponentConcentrationDto> pigments, int substrate_index, bool used, int number_of_measurements, double[] remission_over_white, double[] remission_over_black, bool is_transparent)
{
}

using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
///     Request DTO for scientific engine ink thickness and substrate calibration.
/// </summary>
/// <param name="Input">The ink thickness and substrate calibration input payload.</param>
public record CalibrateInkThicknessAndSubstrateSeRequest(ColibriInkThicknessAndSubstrateCalibrationInputDto Input);

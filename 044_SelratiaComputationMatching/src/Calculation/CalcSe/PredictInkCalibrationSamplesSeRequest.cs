/*
 * Wraps a single ink optical-data refinement input as its only member.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record PredictInkCalibrationSamplesSeRequest(ColibriInkOpticalDataRefinementInputDto Input);

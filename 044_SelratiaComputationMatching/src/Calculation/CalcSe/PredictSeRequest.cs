/*
 * Bundles calibration samples, pigments, substrates, one light and a PredictionModel into one
 * positional record; its lists are held by reference, not copied.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record PredictSeRequest(List<ColibriCalibrationSampleDto> CalibrationSamples, List<ColibriOpticalDataPigmentInputDto> Pigments, List<ColibriMeasuredSubstrateDto> Substrates, LightDto LightSpec, PredictionModel Model);

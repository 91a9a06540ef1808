/*
 * Bundles calibration samples, pigments, substrates, light specification, prediction model and an
 * iteration cap into one positional record.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record OpticalDataV2SeRequest(
  List<ColibriCalibrationSampleDto> CalibrationSamples,
  List<ColibriOpticalDataPigmentInputDto> Pigments,
  List<ColibriMeasuredSubstrateDto> Substrates,
  LightDto LightSpec,
  PredictionModel Model,
  int MaxIter
);

/*
 * Immutable request that carries lists of calibration samples, pigment inputs and substrates, with
 * one light spec, a prediction model and a MaxIter value.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record OpticalDataSeRequest(
    List<ColibriCalibrationSampleDto> CalibrationSamples,
    List<ColibriOpticalDataPigmentInputDto> Pigments,
    List<ColibriMeasuredSubstrateDto> Substrates,
    LightDto LightSpec,
    PredictionModel Model,
    int MaxIter
);

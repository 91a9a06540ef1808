/*
 * Wraps one ResultDto typed over calibration-sample prediction result, error and diagnostics DTOs.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record PredictSeResponse(ResultDto<CalibrationSamplePredictionResultDto,ErrorDto,DiagnosticsDto> Result);

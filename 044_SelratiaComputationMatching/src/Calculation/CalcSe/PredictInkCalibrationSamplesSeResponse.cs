/*
 * Positional record carrying one ResultDto typed over ink optical-data result, error and
 * diagnostics DTOs.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record PredictInkCalibrationSamplesSeResponse(ResultDto<InkOpticalDataCalculationResultDto, ErrorDto,DiagnosticsDto> Result);

/*
 * Has the same result shape as OpticalDataSeResponse: pigment optical-data results, error and
 * diagnostics.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record OpticalDataV2SeResponse(ResultDto<List<OpticalDataPigmentResultDto>, ErrorDto, DiagnosticsDto> Result);

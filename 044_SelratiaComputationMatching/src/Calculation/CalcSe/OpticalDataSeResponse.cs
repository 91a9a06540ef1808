/*
 * Carries a single ResultDto typed by a list of pigment optical-data results, an error type and a
 * diagnostics type.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record OpticalDataSeResponse(
  ResultDto<List<OpticalDataPigmentResultDto>, ErrorDto, DiagnosticsDto> Result);

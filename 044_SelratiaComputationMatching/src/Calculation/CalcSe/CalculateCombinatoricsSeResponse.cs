/*
 * Response record wrapping one ResultDto of CombinatoricsResultDto, ErrorDto and DiagnosticsDto.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record CalculateCombinatoricsSeResponse(
	ResultDto<CombinatoricsResultDto, ErrorDto, DiagnosticsDto> Result);

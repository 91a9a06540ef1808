/*
 * Response record wrapping one ResultDto of BatchCorrectionResultDto, ErrorDto and DiagnosticsDto.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record BatchCorrectionSeResponse(
	ResultDto<BatchCorrectionResultDto, ErrorDto, DiagnosticsDto> Result)
{
}

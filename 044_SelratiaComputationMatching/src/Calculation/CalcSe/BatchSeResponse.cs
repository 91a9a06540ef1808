/*
 * Response record wrapping one ResultDto of BatchResultDto, ErrorDto and DiagnosticsDto.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record BatchSeResponse(ResultDto<BatchResultDto, ErrorDto, DiagnosticsDto> Result)
{
}

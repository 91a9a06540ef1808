/*
 * Response record wrapping one ResultDto of DeltaDto, ErrorDto and DiagnosticsDto.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record CalcDeltaESeResponse(ResultDto<DeltaDto, ErrorDto, DiagnosticsDto> Result)
{
}

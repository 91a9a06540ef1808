/*
 * Response record whose single result is typed over predicted samples, errors and diagnostics.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record CombinatoricsSeResponse(
    ResultDto<List<PredictedSampleDto>, ErrorDto, DiagnosticsDto> Result
)
{
}

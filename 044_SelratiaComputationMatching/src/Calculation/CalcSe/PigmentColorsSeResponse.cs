/*
 * Holds a ResultDto typed by a pigment color list, error and diagnostics.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record PigmentColorsSeResponse(ResultDto<List<PigmentColorDto>, ErrorDto, DiagnosticsDto> Result);

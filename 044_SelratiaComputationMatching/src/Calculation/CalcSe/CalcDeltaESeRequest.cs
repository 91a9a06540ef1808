/*
 * Request record whose only member is one ColibriCalcDeltaEInputDto.
 */
namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record CalcDeltaESeRequest(ColibriCalcDeltaEInputDto Input)
{
}

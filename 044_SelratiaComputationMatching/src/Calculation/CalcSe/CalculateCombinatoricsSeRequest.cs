/*
 * Request record whose only member is one ColibriCombinatoricsInputDto.
 */
namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record CalculateCombinatoricsSeRequest(ColibriCombinatoricsInputDto CombinatoricsInput);

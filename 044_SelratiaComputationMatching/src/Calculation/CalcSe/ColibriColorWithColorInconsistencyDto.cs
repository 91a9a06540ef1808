/*
 * Wraps a ColorWithColorInconsistencyDto with a BandpassCorrected state; as an
 * ISelratiaTargetColor, it hands back the wrapped DTO itself as the ITargetColor, without the
 * state.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriColorWithColorInconsistencyDto(
    ColorWithColorInconsistencyDto ColorWithColorInconsistencyDto,
    BandpassCorrectedState BandpassCorrected
) : ISelratiaTargetColor
{
    public ITargetColor AsTargetColor() => ColorWithColorInconsistencyDto;
}

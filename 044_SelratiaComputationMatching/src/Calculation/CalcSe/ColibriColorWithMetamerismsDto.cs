/*
 * Pairs a ColorWithMetamerismsDto with a BandpassCorrected state; AsTargetColor returns just the
 * inner DTO, so callers see no correction state.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriColorWithMetamerismsDto(
    ColorWithMetamerismsDto ColorWithMetamerismsDto,
    BandpassCorrectedState BandpassCorrected
) : ISelratiaTargetColor
{
    public ITargetColor AsTargetColor() => ColorWithMetamerismsDto;
}

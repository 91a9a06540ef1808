/*
 * Adds a BandpassCorrected state to a ColorWithSpectrumDto; AsTargetColor exposes only the wrapped
 * DTO as the ITargetColor.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriColorWithSpectrumDto(
    ColorWithSpectrumDto ColorWithSpectrumDto,
    BandpassCorrectedState BandpassCorrected
) : ISelratiaTargetColor
{
    public ITargetColor AsTargetColor() => ColorWithSpectrumDto;
}

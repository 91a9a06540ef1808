/*
 * Adds a BandpassCorrected state to a delta-E input made of a light and two spectra.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriCalcDeltaEInputDto(
    LightDto Light,
    double[] SpectrumA,
    double[] SpectrumB,
    BandpassCorrectedState BandpassCorrected
)
{
    /// <summary>
    /// Each access builds a new CalcDeltaEInputDto over the same arrays and leaves
    /// BandpassCorrected out.
    /// </summary>
    public CalcDeltaEInputDto AsCalcDeltaEInputDto => new(Light, SpectrumA, SpectrumB);
}

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// There are two routes to the same result: from a spectrum or from coordinates already computed.
/// </summary>
public interface IAlphaColorScaleCalculator
{
    /// <summary>
    /// Calculates AlphaColorScale from spectrum
    /// </summary>
    AlphaColorScaleResultDto CalculateAlphaColorScale(SpectrumDto sampleSpectrum);

    /// <summary>
    /// Calculates AlphaColorScale from coordinates
    /// </summary>
    AlphaColorScaleResultDto CalculateAlphaColorScale(IHasLabCh coordSampleC2);
}

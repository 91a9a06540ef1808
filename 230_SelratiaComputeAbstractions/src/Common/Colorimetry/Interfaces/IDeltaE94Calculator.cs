namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Calculates the CIE94 colour-difference ΔE94 between two colours, following the
/// CIELAB/CIE94 method described in the Konica Minolta “Useful Colorimetry” guide
/// (chapter 4, “QUANTIFYING COLOR DIFFERENCE”).
///
/// The ΔE94 metric improves on ΔE*ab by weighting the lightness, chroma and hue
/// differences with application-dependent coefficients (kL, kC, kH) and scales the
/// hue difference with the chroma of the standard (target) colour.
/// </summary>
public interface IDeltaE94Calculator
{
    /// <summary>
    /// Calculates the CIE94 colour-difference ΔE between two colours expressed in CIE L*a*b*.
    /// </summary>
    /// <param name="target">The target (standard / reference) colour.</param>
    /// <param name="sample">The sample (comparison) colour.</param>
    /// <param name="kL">
    /// Weighting factor for the lightness-difference component. Use <c>1.0</c> for viewing conditions and
    /// <c>2.0</c> for textiles or wide-tolerance windows.
    /// </param>
    /// <param name="kC">Weighting factor for the chroma-difference component.</param>
    /// <param name="kH">Weighting factor for the hue component.</param>
    /// <returns>
    /// A <see cref="DeltaE94ResultDto"/> with the ΔE94 and the weighted lightness /
    /// chroma / hue components (ΔL × K, ΔC × K, ΔH × K).
    /// </returns>
    DeltaE94ResultDto Calculate(IHasLabCh target, IHasLabCh sample, double kL = 1.0, double kC = 1.0, double kH = 1.0);
}

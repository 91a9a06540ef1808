namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Both factors default to 1.0.
/// </summary>
public interface IDeltaEDin99Calculator
{
    /// <summary>
    /// Calculates the DIN99 colour-difference ΔE between two colours.
    /// </summary>
    /// <param name="target">The target (standard / reference) colour expressed in CIELAB.</param>
    /// <param name="sample">The sample colour expressed in CIELAB.</param>
    /// <param name="kC">
    /// Weighting factor for the chroma-difference component of the DIN99 ΔE equation.
    /// </param>
    /// <param name="kE">
    /// The kE factor of the DIN99 ΔE equation.
    /// A value of <c>2.0</c> is used for design and quality rating, while <c>1.0</c> is recommended for normal viewing conditions.
    /// </param>
    /// <returns>
    /// A <see cref="DeltaEDin99ResultDto"/> with the ΔDIN99 and the weighted lightness /
    /// chroma / hue components and the uniform transformed differences (ΔE / kE, ΔC / kC, ΔH / kH).
    /// </returns>
    DeltaEDin99ResultDto Calculate(IHasLabCh target, IHasLabCh sample, double kC = 1.0, double kE = 1.0);
}

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Both l and c default to 1.0, the stricter acceptability case.
/// </summary>
public interface IDeltaECmcCalculator
{
    /// <summary>
    /// Calculates the CMC colour-difference ΔE between two colours.
    /// </summary>
    /// <param name="target">The target (standard / reference) colour expressed in CIELAB.</param>
    /// <param name="sample">The sample colour expressed in CIELAB.</param>
    /// <param name="l">
    /// The <i>l</i> (lightness) factor of the CMC ΔE equation. A value of <c>2.0</c> is
    /// used for design and quality rating, while <c>1.0</c> is used for the more critical
    /// viewing / acceptability case.
    /// </param>
    /// <param name="c">
    /// The <i>c</i> (chroma) factor of the CMC ΔE equation. A value of <c>2.0</c> is used
    /// for design and quality rating, while <c>1.0</c> is used for the more critical
    /// viewing / acceptability case.
    /// </param>
    /// <returns>
    /// A <see cref="DeltaECmcResultDto"/> with the ΔCMC and the weighted lightness /
    /// chroma / hue components (ΔL / (l × km), ΔC / (c × km), ΔH / km).
    /// </returns>
    DeltaECmcResultDto Calculate(IHasLabCh target, IHasLabCh sample, double l = 1.0, double c = 1.0);
}

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Every weight defaults to 1.0.
/// </summary>
public interface IDeltaE2000Calculator
{
    /// <summary>
    /// Calculates the CIEDE2000 colour-difference ΔE between two colours.
    /// </summary>
    /// <param name="target">The target (standard / reference) colour expressed in CIELAB.</param>
    /// <param name="sample">The sample colour expressed in CIELAB.</param>
    /// <param name="kL">
    /// Weighting factor for the lightness-difference component.
    /// Use 1.0 for viewing conditions and 2.0 for textiles or wide tolerance windows.
    /// </param>
    /// <param name="kC">Weighting factor for the chroma-difference component.</param>
    /// <param name="kH">Weighting factor for the hue component.</param>
    /// <returns>
    /// A <see cref="DeltaE2000ResultDto"/> with the ΔE 2000, the primed differences
    /// (ΔL′, ΔC′, ΔH′) and their K/m components.
    /// </returns>
    DeltaE2000ResultDto Calculate(IHasLabCh target, IHasLabCh sample, double kL = 1.0, double kC = 1.0, double kH = 1.0);
}

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Both overloads return double?, so null is a possible result and callers must handle it.
/// </summary>
public interface IDeltaEEffCalculator
{
    /// <summary>
    /// Calculates the colour difference Effect ΔE according to ISO 7724.
    /// This formula is designed to use with data measured by variable angle spectrophotometer.
    /// </summary>
    /// <param name="standard">The standard colour expressed in CIE Lab.</param>
    /// <param name="sample">The sample colour expressed in CIE Lab.</param>
    /// <param name="angle">The illumination-aspecular angle of the measurements</param>
    /// <param name="gL">Weighted factor of Lightness.</param>
    /// <param name="ga">Weighted factor of Redness-Greenness.</param>
    /// <param name="gb">Weighted factor of Yellowness-Blueness.</param>
    /// <param name="gC">Weighted factor of Chroma.</param>
    /// <param name="gH">Weighted factor of Hue.</param>
    double? Calculate(IHasLabCh standard, IHasLabCh sample, double angle, double gL, double ga, double gb, double gC,
        double gH);

    /// <summary>
    /// Calculates the colour difference Effect E according to ISO 7724. 
    /// This formula is designed to use with data measured by variable angle spectrophotometer.
    /// </summary>
    /// <param name="standard">The standard colour expressed in CIE Lab.</param>
    /// <param name="sample">The sample colour expressed in CIE Lab.</param>
    /// <param name="angle">The illumination-aspecular angle of the measurements</param>
    /// <param name="paintOut">If <c>false</c>, the effect colour difference represents
    /// the appearance of coating; otherwise, it represents the appearance of paint filler over two contrast backgrounds.</param>
    double? Calculate(IHasLabCh standard, IHasLabCh sample, double angle, bool paintOut);
}

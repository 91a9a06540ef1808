using Selratia.Domain.Computation;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
///     Utility Class returning a set of values representing color strength of the current color.
///     Usually used for metallic colors, which have no hue differences, but requires user-friendly strength indication.
/// </summary>
public interface IColorStrengthResult
{
    /// <summary>
    ///     which method was used?
    /// </summary>
    ColorStrengthMethodEnum Method { get; }

    /// <summary>
    ///     prim color strength in percent - 100% if color identical to standard. Lowest pass Wavelength be taken.
    /// </summary>
    double ColorStrength { get; }

    /// <summary>
    ///     i.e without sign
    /// </summary>
    double DeltaColorStrength { get; }

    /// <summary>
    ///     prim color correction factor.
    /// </summary>
    double ColorCorrectionFactor { get; }

    /// <summary>
    ///     white base strength in percent - 100% if color identical to standard, prim inverse. Lowest pass Wavelength be taken.
    /// </summary>
    double WhiteBaseStrength { get; }

    /// <summary>
    ///     i.e without sign
    /// </summary>
    double DeltaWhiteBaseStrength { get; }

    /// <summary>
    ///     white base strength correction factor.
    /// </summary>
    double WhiteBaseCorrectionFactor { get; }

    /// <summary>
    ///     lambda for strength analysis
    /// </summary>
    int Wavelength { get; }

    /// <summary>
    ///     A preview of the sample spectrum modified for desired color strength.
    ///     Used to preview spectral changes implemented when performing color strength correction.
    /// </summary>
    ReadOnlyColibriSpectrum AdjustedSpectrum { get; }

    /// <summary>
    /// Colour depth level that this result refers to.
    /// </summary>
    IColorDepthLevel ColorDepthLevel { get; }
}

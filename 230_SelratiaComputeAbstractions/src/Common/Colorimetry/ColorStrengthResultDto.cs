/*
 * Immutable result of a colour-strength calculation: the method used, colour and white-base
 * strengths with their deltas and correction factors, the wavelength, an adjusted spectrum and a
 * depth level; Empty builds a placeholder holding no computed values.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class ColorStrengthResultDto(
    ColorStrengthMethodEnum method,
    double colorStrength,
    double deltaColorStrength,
    double colorCorrectionFactor,
    double whiteBaseStrength,
    double deltaWhiteBaseStrength,
    double whiteBaseCorrectionFactor,
    int wavelength,
    SpectrumDto adjustedSpectrum,
    ColorDepthEnum colorDepthLevel)
{
    public ColorStrengthMethodEnum Method { get; } = method;
    public double ColorStrength { get; } = colorStrength;
    public double DeltaColorStrength { get; } = deltaColorStrength;
    public double ColorCorrectionFactor { get; } = colorCorrectionFactor;
    public double WhiteBaseStrength { get; } = whiteBaseStrength;
    public double DeltaWhiteBaseStrength { get; } = deltaWhiteBaseStrength;
    public double WhiteBaseCorrectionFactor { get; } = whiteBaseCorrectionFactor;
    public int Wavelength { get; } = wavelength;
    public SpectrumDto AdjustedSpectrum { get; } = adjustedSpectrum;
    public ColorDepthEnum ColorDepthLevel { get; } = colorDepthLevel;

    public static ColorStrengthResultDto Empty(ColorStrengthMethodEnum methodEnum)
    {
        // Every double is NaN, Wavelength is -1, AdjustedSpectrum is null and depth is NONE, so
        // callers must test for these before using an empty result.
        return new ColorStrengthResultDto(methodEnum, double.NaN, double.NaN, double.NaN,
            double.NaN, double.NaN, double.NaN, -1, null, ColorDepthEnum.NONE);
    }
}

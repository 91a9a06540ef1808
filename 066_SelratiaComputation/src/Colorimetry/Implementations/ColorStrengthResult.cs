/*
 * Holds the outcome of a color-strength computation as read-only values fixed at construction: the
 * method used, an adjusted spectrum, strength and delta figures, two correction factors, the
 * wavelength and an optional depth level. The constructor stores its arguments unchanged, without
 * checks. Empty builds a placeholder result for a given method.
 */
using System;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations;

public class ColorStrengthResult : IColorStrengthResult
{
    public ColorStrengthResult(ColorStrengthMethodEnum method, ReadOnlyColibriSpectrum adjustedSpectrum,
        double colorStrength, double deltaColorStrength, double colorCorrectionFactor,
        double whiteBaseStrength, double deltaWhiteBaseStrength, int wavelength, double whiteBaseCorrectionFactor,
        IColorDepthLevel? colorDepthLevel)
    {
        Method = method;
        AdjustedSpectrum = adjustedSpectrum;
        ColorStrength = colorStrength;
        DeltaColorStrength = deltaColorStrength;
        ColorCorrectionFactor = colorCorrectionFactor;
        WhiteBaseStrength = whiteBaseStrength;
        DeltaWhiteBaseStrength = deltaWhiteBaseStrength;
        Wavelength = wavelength;
        WhiteBaseCorrectionFactor = whiteBaseCorrectionFactor;
        ColorDepthLevel = colorDepthLevel;
    }

    public ColorStrengthMethodEnum Method { get; }
    public ReadOnlyColibriSpectrum AdjustedSpectrum { get; }
    public double ColorStrength { get; }
    public double DeltaColorStrength { get; }
    public double ColorCorrectionFactor { get; }
    public double WhiteBaseStrength { get; }
    public double DeltaWhiteBaseStrength { get; }
    public int Wavelength { get; }
    public double WhiteBaseCorrectionFactor { get; }
    public IColorDepthLevel? ColorDepthLevel { get; }

    /// <summary>
    /// Every numeric field is NaN, the wavelength is -1, the depth level is null and the spectrum
    /// has no values and uses SpecularType.Wildcard. A result with no computed values therefore
    /// still records which method was requested.
    /// </summary>
    public static ColorStrengthResult Empty(ColorStrengthMethodEnum methodEnum)
    {
        return new ColorStrengthResult(methodEnum, new ReadOnlyColibriSpectrum(Array.Empty<double>(), SpecularType.Wildcard, false, false), double.NaN, double.NaN, double.NaN,
            double.NaN, double.NaN, -1, double.NaN, null);
    }
}

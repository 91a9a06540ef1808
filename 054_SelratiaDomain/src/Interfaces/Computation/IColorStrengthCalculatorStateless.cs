/*
 * Stateless counterpart of IColorStrengthCalculator, which keeps its parameters through a setter.
 * Here GetParameters bundles the spectra, target depth level, sample kind, illuminant, observer,
 * concentrations and thicknesses into an IColorStrengthParameters object. CalculateColorStrength
 * then receives that object along with a method choice.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface IColorStrengthCalculatorStateless
{
    IColorStrengthResult CalculateColorStrength(ColorStrengthMethodEnum method,
        IColorStrengthParameters colorStrengthParameters);

    IColorStrengthParameters GetParameters(
        IColorDepthLevel targetColorDepthLevel,
        ReadOnlyColibriSpectrum stdSpectrum,
        ReadOnlyColibriSpectrum sampleSpectrum,
        ReadOnlyColibriSpectrum whiteBaseSpectrum,
        SeSampleKind? sampleKind,
        bool doSaundersonCorrection,
        int userWavelength, StdIlluminant stdIlluminant, StdObserver stdObserver,
        double stdConcentration, double stdThickness, double sampleConcentration, double sampleThickness,
        BandpassCorrectedState bandpassCorrected);

    /// <summary>
    /// Takes the spectra directly, with a non-nullable sample kind, instead of a parameter object.
    /// </summary>
    IColorStrengthResult RelativeStrengthSum(ReadOnlyColibriSpectrum stdSpectrum,
        ReadOnlyColibriSpectrum sampleSpectrum,
        ReadOnlyColibriSpectrum whitebaseSpectrum, SeSampleKind sampleKind, bool doSaundersonCorrection);
}

using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry;

public class ColorStrengthRalletecCalculator : ColorStrengthCalculatorBase, IColorStrengthRalletecCalculator
{       
    /// <summary>
    /// Both standard and sample are brought to the depth level guessed from the standard. The
    /// correction factor is the ratio of their two strengths. If the guessed level were AUTO, both
    /// would be 0 and the ratio NaN.
    /// </summary>
    public ColorStrengthResultDto Calculate(ColorStrengthParametersDto parameters)
    {
        var colorDepthCalculator = new ColorDepthCalculator();
        var optimalColorDepth = ColorDepthCalculator.GuessOptimalColorDepth(parameters.IlluminantObserver, parameters.StdSpectrum, ColorDepthEnum.AUTO);
        var stdKrelColorDepth = colorDepthCalculator.CorrFati(parameters.IlluminantObserver, parameters.WhiteBaseSpectrum, parameters.StdSpectrum, optimalColorDepth, parameters.KubelkaMunkBoundaryCondition);
        var sampleKrelColorDepth = colorDepthCalculator.CorrFati(parameters.IlluminantObserver, parameters.WhiteBaseSpectrum, parameters.SampleSpectrum, optimalColorDepth, parameters.KubelkaMunkBoundaryCondition, out var adjustedSpectrum);
        var corrFactor = stdKrelColorDepth / sampleKrelColorDepth;
        // The adjusted sample spectrum replaces the one in the base result; all other fields are
        // copied over unchanged.
        var strengthResult = GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthRalletec, corrFactor, null, ColorDepthEnum.NONE);
        return new ColorStrengthResultDto(
            strengthResult.Method,
            strengthResult.ColorStrength,
            strengthResult.DeltaColorStrength,
            strengthResult.ColorCorrectionFactor,
            strengthResult.WhiteBaseStrength,
            strengthResult.DeltaWhiteBaseStrength,
            strengthResult.WhiteBaseCorrectionFactor,
            strengthResult.Wavelength,
            adjustedSpectrum,
            strengthResult.ColorDepthLevel
        );
    }
}

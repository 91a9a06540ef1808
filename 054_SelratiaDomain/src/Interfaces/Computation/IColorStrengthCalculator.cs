using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Stateful calculator: ColorStrengthParameters must be set before any result property or Result()
/// is read, and each property uses only the parameters its method needs.
/// </summary>
public interface IColorStrengthCalculator
{
    /// <summary>
    ///     The set() sets internal calculation parameters for further calculation using Result().
    ///     Not each set of parameters are valid for each method.
    /// </summary>
    IColorStrengthParameters ColorStrengthParameters { set; }

    /// <summary>
    ///     Calculates color strength compared to a given standard.
    ///     Color Strength calculated by "max Lambda" (550 nm)
    /// </summary>
    IColorStrengthResult Result(ColorStrengthMethodEnum method);

    /// <summary>
    ///     Special Method DIN 53235. Adjust reading of colored sample so that its pigment content
    ///     is beyond the turning point of the K/S parabolic function. Refer to description of algorithm.
    /// </summary>
    IColorStrengthResult ColorStrengthDin { get; }

    /// <summary>
    ///     Color depth referring to a colorimetric equivalent standard.
    /// </summary>
    IColorStrengthResult ColorStrengthColorDepth { get; }

    /// <summary>
    ///     Calculates color strength compared to a given standard.
    /// </summary>
    IColorStrengthResult ColorStrengthRalletec { get; }

    /// <summary>
    /// Strength at the wavelength of maximum absorption found from the spectra.
    /// </summary>
    IColorStrengthResult ColorStrengthLambdaMaxSwl { get; }

    /// <summary>
    /// Strength at the wavelength given as UserWavelength in the parameters.
    /// </summary>
    IColorStrengthResult ColorStrengthUserSwl { get; }

    /// <summary>
    ///     Special Method: Returns the X strength against the std.
    ///     Either calculated from K/S spectra, or by CIE XYZ for reflective instruments.
    /// </summary>
    IColorStrengthResult ColorStrengthX { get; }

    /// <summary>
    ///     Special Method: Returns the Y strength against the std.
    ///     Either calculated from K/S spectra, or by CIE XYZ for reflective instruments.
    /// </summary>
    IColorStrengthResult ColorStrengthY { get; }

    /// <summary>
    ///     Special Method: Returns the Z strength against the std.
    ///     Use for reflective instruments only.
    /// </summary>
    IColorStrengthResult ColorStrengthZ { get; }

    /// <summary>
    ///     Special Method: Returns the strength against the std by summing up K/S lambda.
    /// </summary>
    IColorStrengthResult ColorStrengthSum { get; }

    /// <summary>
    ///     Special Method: Returns the strength against the std by weighting k/s values by x^2(lambda) summing up.
    /// </summary>
    IColorStrengthResult ColorStrengthWSum { get; }

    /// <summary>
    /// Strength that takes the concentration and thickness of the standard and the sample into
    /// account, so both pairs in the parameters must be set.
    /// </summary>
    IColorStrengthResult ColorStrengthConcentrationThickness { get; }

    /// <summary>
    /// Returns the colour depth level whose standard is closest to the given standard spectrum
    /// under the given light.
    /// </summary>
    IColorDepthLevel GetNearestColorDepthStandard(ILight light, ReadOnlyColibriSpectrum stdSpectrum);
}

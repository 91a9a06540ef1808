/*
 * Read-only bundle of color strength inputs: standard, sample and white base spectra, sample kind,
 * Saunderson flag, user wavelength, target depth level and light, plus the concentration and
 * thickness of both standard and sample.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Stores all input parameters for the IColorStrengthCalculatorStateless class.
/// </summary>
public interface IColorStrengthParameters
{
    ReadOnlyColibriSpectrum StdSpectrum { get; }
    ReadOnlyColibriSpectrum SampleSpectrum { get; }
    ReadOnlyColibriSpectrum WhiteBaseSpectrum { get; }
    SeSampleKind SampleKind { get; }
    bool DoSaundersonCorrection { get; }
    int UserWavelength { get; }
    IColorDepthLevel TargetColorDepthLevel { get; }
    ILight Light { get; }

    double StdConcentration { get; }
    double StdThickness { get; }
    double SampleConcentration { get; }
    double SampleThickness { get; }
}

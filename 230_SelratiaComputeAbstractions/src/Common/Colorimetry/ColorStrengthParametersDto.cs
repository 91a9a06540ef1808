/*
 * Bundles every input IColorStrengthCalculator.Calculate takes: three spectra,
 * illuminant/observer, target colour depth, a wavelength, standard and sample concentration and
 * thickness, and a Kubelka-Munk boundary condition.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class ColorStrengthParametersDto(
    ColorDepthEnum targetColorDepthLevel,
    SpectrumDto stdSpectrum,
    SpectrumDto sampleSpectrum,
    SpectrumDto whiteBaseSpectrum,
    IlluminantObserver illuminantObserver,
    int userWavelength,
    double stdConcentration, double stdThickness,
    double sampleConcentration, double sampleThickness,
    KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition
)
{
    /// <summary>
    /// Public readonly fields, not properties; the spectrum references are fixed after
    /// construction, but the SpectrumDto objects are stored by reference, not copied.
    /// </summary>
    public readonly KubelkaMunkBoundaryCondition KubelkaMunkBoundaryCondition = kubelkaMunkBoundaryCondition;
    public readonly int UserWavelength = userWavelength;
    public readonly ColorDepthEnum TargetColorDepthLevel = targetColorDepthLevel;
    
    public readonly SpectrumDto StdSpectrum = stdSpectrum;
    public readonly SpectrumDto SampleSpectrum = sampleSpectrum;
    public readonly SpectrumDto WhiteBaseSpectrum = whiteBaseSpectrum;
    
    public readonly IlluminantObserver IlluminantObserver = illuminantObserver;
    /// <summary>
    /// Concentration and thickness come in standard/sample pairs; the constructor does not check
    /// them for zero or negative values.
    /// </summary>
    public readonly double StdConcentration = stdConcentration;
    public readonly double StdThickness = stdThickness;
    public readonly double SampleConcentration = sampleConcentration;
    public readonly double SampleThickness = sampleThickness;
}

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Solvotia colour scale, computed from either a spectrum or LabCh.
/// </summary>
public interface ISolvotiaColorScaleCalculator
{
    /// <summary>
    /// Both overloads return the same result type, so callers can switch input kinds freely.
    /// </summary>
    SolvotiaColorScaleResultDto CalculateColorScaleSolvotia(SpectrumDto sampleSpectrum);
    SolvotiaColorScaleResultDto CalculateColorScaleSolvotia(IHasLabCh coordSampleC2);
}

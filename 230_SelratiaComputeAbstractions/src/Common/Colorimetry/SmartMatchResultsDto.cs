/*
 * Immutable holder for a delta, a correction, a spectrum and standard and sample density arrays;
 * the arrays are stored by reference, not copied.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class SmartMatchResultsDto(
    double smartmatchDelta,
    double smartmatchCorrection,
    double[] smartmatchSpectrum,
    double[] stdDensity,
    double[] smpDensity)
{
    public double SmartmatchDelta { get; } = smartmatchDelta;
    public double SmartmatchCorrection { get; } = smartmatchCorrection;
    public double[] SmartmatchSpectrum { get; } = smartmatchSpectrum;
    public double[] StdDensity { get; } = stdDensity;
    public double[] SmpDensity { get; } = smpDensity;
}

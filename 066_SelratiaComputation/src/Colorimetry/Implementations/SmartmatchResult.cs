/*
 * An immutable holder for a smartmatch outcome: two scalar results plus the spectrum, the standard
 * density array and the sample density array, all set once in the constructor.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

public class SmartmatchResult : ISmartmatchResult
{
    public SmartmatchResult(double smartmatchDelta, double smartmatchCorrection, double[] smartmatchSpectrum,
        double[] stdDensity, double[] smpDensity)
    {
        SmartmatchDelta = smartmatchDelta;
        SmartmatchCorrection = smartmatchCorrection;
        // Arrays are stored as given, not copied, so the caller's later changes show through the
        // read-only properties.
        SmartmatchSpectrum = smartmatchSpectrum;
        StdDensity = stdDensity;
        SmpDensity = smpDensity;
    }

    public double SmartmatchDelta { get; }
    public double SmartmatchCorrection { get; }
    public double[] SmartmatchSpectrum { get; }
    public double[] StdDensity { get; }
    public double[] SmpDensity { get; }
}

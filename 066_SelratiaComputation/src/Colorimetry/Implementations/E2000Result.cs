using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <summary>
/// Holds a CIEDE2000 difference as the compute layer returns it: the plain delta L', C' and H'
/// and the same deltas divided by their weighting and scaling functions.
/// </summary>
public class E2000Result : IE2000Result
{
    public E2000Result(DeltaE2000ResultDto result)
    {
        this.DeltaE2000 = result.DeltaE2000;
        this.DeltaLprimeE2000Spectromagic = result.DeltaLPrime;
        this.DeltaCprimeE2000Spectromagic = result.DeltaCPrime;
        this.DeltaHprimeE2000Spectromagic = result.DeltaHPrime;
        this.CorrectDeltaLPrimeE2000 = result.DeltaLPrimeKm;
        this.CorrectDeltaCPrimeE2000 = result.DeltaCPrimeKm;
        this.CorrectDeltaHPrimeE2000 = result.DeltaHPrimeKm;
        this.Kl = result.kL;
        this.Kc = result.kC;
        this.Kh = result.kH;
    }

    public double DeltaE2000 { get; }
    public double DeltaLprimeE2000Spectromagic { get; }
    public double DeltaCprimeE2000Spectromagic { get; }
    public double DeltaHprimeE2000Spectromagic { get; }
    public double CorrectDeltaLPrimeE2000 { get; }
    public double CorrectDeltaCPrimeE2000 { get; }
    public double CorrectDeltaHPrimeE2000 { get; }
    public double Kl { get; }
    public double Kh { get; }
    public double Kc { get; }
}

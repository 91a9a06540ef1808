/*
 * Holds a CIEDE2000 result: the total, the primed L, C, H differences, their Km components and the
 * kL, kC, kH factors used.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry;

/// <summary>
/// Order is total, three primed differences, three Km components, then three weights; swapping
/// these same-typed doubles still compiles.
/// </summary>
public class DeltaE2000ResultDto(double deltaE2000, 
    double deltaLPrime, double deltaCPrime, double deltaHPrime, 
    double deltaLPrimeKm, double deltaCPrimeKm, double deltaHPrimeKm,
    double kL, double kC, double kH)
{
    public double DeltaLPrime { get; } = deltaLPrime;
    public double DeltaCPrime { get; } = deltaCPrime;
    public double DeltaHPrime { get; } = deltaHPrime;
    public double kL { get; } = kL;
    public double kC { get; } = kC;
    public double kH { get; } = kH;
    public double DeltaE2000 { get; } = deltaE2000;
    public double DeltaLPrimeKm { get; } = deltaLPrimeKm;
    public double DeltaCPrimeKm { get; } = deltaCPrimeKm;
    public double DeltaHPrimeKm { get; } = deltaHPrimeKm;
}

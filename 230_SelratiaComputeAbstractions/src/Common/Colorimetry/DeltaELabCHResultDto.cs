/*
 * Holds a total ΔE with per-axis L, a, b, C and H differences; assessment calculators and
 * ColorInconstancy both use this type.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class DeltaELabCHResultDto(double deltaE, double deltaL, double deltaA, double deltaB, double deltaC, double deltaH)
{
    public double DeltaE { get; } = deltaE;
    public double DeltaL { get; } = deltaL;
    public double DeltaA { get; } = deltaA;
    public double DeltaB { get; } = deltaB;
    public double DeltaC { get; } = deltaC;
    public double DeltaH { get; } = deltaH;
}

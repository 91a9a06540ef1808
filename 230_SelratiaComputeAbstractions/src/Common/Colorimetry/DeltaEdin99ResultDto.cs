/*
 * Holds the DIN99 total and component differences; constructor order is E, L, C, H, A, B, not the
 * property order.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class DeltaEDin99ResultDto(
    double deltaE,
    double deltaL,
    double deltaC,
    double deltaH,
    double deltaA,
    double deltaB)
{
    public double DeltaE { get; } = deltaE;
    public double DeltaC { get; } = deltaC;
    public double DeltaH { get; } = deltaH;
    public double DeltaL { get; } = deltaL;
    public double DeltaA { get; } = deltaA;
    public double DeltaB { get; } = deltaB;
}

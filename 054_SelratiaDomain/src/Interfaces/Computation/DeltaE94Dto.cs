/*
 * Immutable holder for a Delta E 94 result: the total difference, its lightness, chroma and hue
 * terms, and the Kl, Kc and Kh factors, all stored exactly as passed to the constructor with no
 * calculation.
 */
namespace Selratia.Domain.Interfaces.Computation;

public class DeltaE94Dto
{
    public DeltaE94Dto(
        double deltaE94,
        double deltaL94,
        double deltaC94,
        double deltaH94,
        double kl,
        double kc,
        double kh)
    {
        DeltaE94 = deltaE94;
        DeltaL94 = deltaL94;
        DeltaC94 = deltaC94;
        DeltaH94 = deltaH94;
        Kl = kl;
        Kc = kc;
        Kh = kh;
    }

    public double DeltaE94 { get; }
    public double DeltaL94 { get; }
    public double DeltaC94 { get; }
    public double DeltaH94 { get; }
    public double Kl { get; } 
    public double Kc { get; } 
    public double Kh { get; }
}

/*
 * Holds the ΔE94 total, its weighted lightness, chroma and hue components and the kL, kC, kH
 * factors, as returned by IDeltaE94Calculator.Calculate.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class DeltaE94ResultDto
{
    
    public double DeltaE94 { get; }
    public double DeltaL94Km { get; }
    public double DeltaC94Km { get; }
    public double DeltaH94Km { get; }
    public double kL { get; }
    public double kC { get; }
    public double kH { get; }

    public DeltaE94ResultDto(double deltaE94, double deltaL94Km, double deltaC94Km, double deltaH94Km, double kL,
        double kC, double kH)
    {
        DeltaE94 = deltaE94;
        DeltaL94Km = deltaL94Km;
        DeltaC94Km = deltaC94Km;
        DeltaH94Km = deltaH94Km;
        // The this prefix is needed because the parameters share these names; without it each
        // would assign to itself.
        this.kL = kL;
        this.kC = kC;
        this.kH = kH;
    }
}

/*
 * Holds the CMC total, its lightness, chroma and hue components, and the l and c factors used.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class DeltaECmcResultDto
{
    /// <summary>
    /// Takes total first, then L, C, H components, then l and c.
    /// </summary>
    public DeltaECmcResultDto(double deltaE, double deltaL, double deltaC, double deltaH, double l, double c)
    {
        DeltaE = deltaE;
        DeltaL = deltaL;
        DeltaC = deltaC;
        DeltaH = deltaH;
        this.l = l;
        this.c = c;
    }

    public double DeltaE { get; }
    public double DeltaL { get; }
    public double DeltaC { get; }
    public double DeltaH { get; }

    public double l { get; }
    public double c { get; }
}

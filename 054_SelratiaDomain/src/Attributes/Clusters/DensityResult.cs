/*
 * Immutable pair of a density value and a single-character CMYK region.
 */
namespace Selratia.Domain.Attributes.Clusters;

public class DensityResult
{
    internal DensityResult ( double density, char cmykRegion )
    {
        Density = density;
        CmykRegion = cmykRegion;
    }

    public double Density { get; }

    public char CmykRegion { get; }
}

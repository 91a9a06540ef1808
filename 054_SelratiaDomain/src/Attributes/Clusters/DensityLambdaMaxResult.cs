/*
 * Immutable pair of a density value and an integer lambda max.
 */
namespace Selratia.Domain.Attributes.Clusters;

public class DensityLambdaMaxResult
{
    internal DensityLambdaMaxResult ( double density, int lambdaMax )
    {
        Density = density;
        LambdaMax = lambdaMax;
    }

    public double Density { get; }

    public int LambdaMax { get; }
}

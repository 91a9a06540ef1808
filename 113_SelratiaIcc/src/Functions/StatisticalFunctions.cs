/*
 * Computes the normal probability density for a mean, a standard deviation and a point.
 */
namespace Selratia.Icc.Functions;

public class StatisticalFunctions
{
    public double NormalPdf(double mu, double sigma, double x)
    {
        // Sigma is squared, so its sign has no effect, and sigma 0 gives NaN. Example: mu 0, sigma
        // 1, x 0 gives 1/√(2π) ≈ 0.3989.
        return (1 / Math.Sqrt(2 * Math.PI * Math.Pow(sigma, 2))) *
               Math.Exp( -(Math.Pow(x - mu, 2)) / (2 * Math.Pow(sigma, 2)));
    }
}

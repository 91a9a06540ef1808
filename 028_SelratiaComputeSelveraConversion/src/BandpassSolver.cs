/*
 * Solves a tridiagonal system with off-diagonals -a and diagonal 1+2a (1+a at both ends) by
 * forward elimination then back substitution.
 */
namespace Selratia.Compute.SelveraConversion.Infrastructure;

internal static class BandpassSolver
{
    internal static double[] Solve(double[] y, double a)
    {
        int n = y.Length;

        var b = new double[n];
        var c = new double[n - 1];
        var d = new double[n];

        b[0] = 1 + a;
        for (int i = 1; i < n - 1; i++)
        {
            b[i] = 1 + 2 * a;
        }
        b[n - 1] = 1 + a;

        c[0] = -a / b[0];
        d[0] = y[0] / b[0];

        // For positive a every row is diagonally dominant, so each denominator stays nonzero.
        for (int i = 1; i < n - 1; i++)
        {
            double denom = b[i] - (-a) * c[i - 1];
            c[i] = -a / denom;
            d[i] = (y[i] - (-a) * d[i - 1]) / denom;
        }

        double denomLast = b[n - 1] - (-a) * c[n - 2];
        d[n - 1] = (y[n - 1] - (-a) * d[n - 2]) / denomLast;

        var x = new double[n];

        x[n - 1] = d[n - 1];

        // Back substitution uses each already solved right neighbour.
        for (int i = n - 2; i >= 0; i--)
        {
            x[i] = d[i] - c[i] * x[i + 1];
        }

        return x;
    }
}

using System;

namespace Selratia.Compute.Services.Numerics;

public static class Covar
{
    /*
     * Calculates the Cholesky decomposition and inverts the square matrix A.
     * On entry A must contain the square matrix to be inverted in (0:(n-1), 0:(n-1)).
     * On exit A has been replaced by the matrix inverse, and the Cholesky factor
     * L of the original A is in the lower triangle of A.
     * On entry the first n rows of the (m-n+1) by (n+1) array b must
     * contain the upper triangular factor R of the QR decomposition
     * of the design matrix S, with the notation Y=SX-Z.
     * b(i,n) is the i-th component of the n-vector S^TZ.
     */

    public static double Calculate(double[][] r, double[] b, int m, int n)
    {
        // First loop inverts the upper triangular factor R in place, column by column; the
        // diagonal is replaced by its reciprocal last so earlier columns still see the original
        // r[k][k].
        int i;
        for (int k = 0; k < n; k++)
        {
            i = 0;
            for (; i < k; i++)
            {
                double s = 0;
                for (int j = i; j < k; j++)
                    s += r[j][k] * r[i][j];
                r[i][k] = -s / r[k][k];
            }

            r[k][k] = 1 / r[k][k];
        }

        // Forms R^-1 * R^-T, the unscaled covariance, writing into the lower triangle and
        // diagonal.
        for (int k = n - 1; k >= 0; k--)
        {
            i = 0;
            for (; i <= k; i++)
            {
                double s = 0;
                for (int j = k; j < n; j++)
                    s += r[k][j] * r[i][j];
                r[k][i] = s;
            }
        }

        // Residual sum of squares from b; divided by the degrees of freedom m - n only when there
        // are more observations than parameters.
        double sigma = 0;
        i = 0;
        for (; i < m; i++)
            sigma += b[i] * b[i];

        if (m > n)
            sigma /= m - n;

        // d is taken before scaling so the off-diagonal upper entries become correlations, while
        // the diagonal and lower triangle are scaled by sigma into covariances.
        for (int k = 0; k < n; k++)
        {
            double d = Math.Sqrt(r[k][k]);
            r[k][k] *= sigma;
            i = k + 1;
            for (; i < n; i++)
            {
                r[k][i] = r[i][k] / (d * Math.Sqrt(r[i][i]));
                r[i][k] *= sigma;
            }
        }

        // Returns the residual standard deviation.
        return Math.Sqrt(sigma);
    }
}

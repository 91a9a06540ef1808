/*
 * Reduces a symmetric matrix pair in place. It Cholesky-factors b as L·Lᵀ, keeping L's diagonal in
 * dl and the rest below b's diagonal, then writes Lᵀ·A·L into the lower triangle of a. The upper
 * triangles of a and b are only read, so they keep the original values. Returns 0 on success and 1
 * when b is not positive definite.
 */
using System;

namespace Selratia.Compute.Services.Numerics
{
    public class Reduc
    {
       public static int reduc(double[][] a, double[][] b, double[] dl, int n)
        {
            double s, dd = 0.0;
            int i, j, k;

            for (i = 0; i < n; i++)
            {
                for (k = i; k < n; k++)
                {

                    s = b[i][k];
                    for (j = 0; j < i; j++)
                    {
                        s -= b[i][j] * b[k][j];
                    }

                    if (k != i)
                    {
                        b[k][i] = s / dd;
                    }
                    else
                    {

                        // A non-positive pivot stops the factorization and returns 1. At that
                        // point a is untouched, but b and dl are partly overwritten.
                        if (s <= 0.0)
                        {
                            return (1);
                        }

                        dl[i] = dd = (double)System.Math.Sqrt(s);
                    }
                }
            }


            // Forms A·L into the lower triangle of a. The symmetric A is read from its upper
            // triangle, which is never written.
            for (i = 0; i < n; i++)
            {
                for (k = 0; k <= i; k++)
                {

                    s = a[k][i] * dl[k];
                    for (j = k + 1; j <= i; j++)
                    {
                        s += a[j][i] * b[j][k];
                    }

                    for (j = i + 1; j < n; j++)
                    {
                        s += a[i][j] * b[j][k];
                    }

                    a[i][k] = s;
                }
            }

            // Multiplies by Lᵀ from the left, giving Lᵀ·A·L. Rows are written in increasing order,
            // so the lower rows still read here hold A·L.
            for (i = 0; i < n; i++)
            {
                dd = dl[i];
                for (k = 0; k <= i; k++)
                {

                    s = dd * a[i][k];

                    for (j = i + 1; j < n; j++)
                    {
                        s += a[j][k] * b[j][i];
                    }

                    a[i][k] = s;
                }
            }
            return (0);
        }
    }
}

/*
 * Solves the n-by-n system a·x = b in place by Gauss-Jordan elimination with partial pivoting. The
 * solution is left in b and a is overwritten. Returns 0 on success, or 1 as soon as a pivot's
 * magnitude is below 1e-16.
 */
using System;

namespace Selratia.Compute.Services.Numerics
{
    public class Simq
    {
        public static int CalculateSimq(double[][] a, double[] b, int n)
        {
            int i, j, l;
            double big;
            for (i = 0; i < n; i++)
            {

                big = a[i][i];
                l = i;

                for (j = i + 1; j < n; j++)
                {
                    // Picks the row with the largest magnitude in column i at or below the
                    // diagonal. A tie keeps the earlier row.
                    if (System.Math.Abs(big) < System.Math.Abs(a[j][i]))
                    {
                        big = a[j][i];
                        l = j;
                    }
                }
                if (System.Math.Abs(big) < 1e-16)
                {
                    return (1);
                }

                big = 1.0 / big;

                if (l > i)
                {

                    // Only columns from i onward are swapped, because columns to the left are
                    // never read again.
                    for (j = i; j < n; j++)
                    {
                        double t = a[i][j];
                        a[i][j] = a[l][j];
                        a[l][j] = t;
                    }

                    double c = b[i];
                    b[i] = b[l];
                    b[l] = c;
                }

                for (j = i + 1; j < n; j++)
                {
                    a[i][j] *= big;
                }

                b[i] *= big;

                // Eliminates column i from every other row, above and below, so no back
                // substitution is needed. Column i itself is left uncleared because it is not read
                // later.
                for (l = 0; l < n; l++)
                {
                    if (l != i)
                    {

                        for (j = i + 1; j < n; j++)
                        {
                            a[l][j] -= a[l][i] * a[i][j];
                        }

                        b[l] -= a[l][i] * b[i];
                    }
                }
            }
            return (0);
        }
    }
}

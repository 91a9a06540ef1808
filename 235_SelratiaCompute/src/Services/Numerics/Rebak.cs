/*
 * Back-transforms vectors stored as the rows of z, using the layout Reduc leaves: the triangular
 * factor's off-diagonal entries sit below the diagonal of b and its diagonal sits in dl.
 */
namespace Selratia.Compute.Services.Numerics
{
    public class Rebak
    {
        /// <summary>
        /// Solves with the transposed factor by back substitution from the last component down.
        /// Each z[m][r] therefore uses later components that are already solved.
        /// </summary>
        public static void rebakx(double[][] z, double[][] b, double[] dl, int n)
        {
            double s;
            int r, j;
            for (int m = 0; m < n; m++)
            {
                for (r = n-1; r >= 0; r--) {
                    s = z[m][r];
                    for (j = r+1; j < n; j++) {
                        s -= b[j][r] * z[m][j];
                    }
                    z[m][r] = s / dl[r];
                }
            }

            return;
        }

        /// <summary>
        /// Multiplies each row by the factor, going from the last component down so that earlier,
        /// still-unchanged components feed each sum.
        /// </summary>
        public static void rebaky(double[][] z, double[][] b, double[] dl, int n)
        {
            double s;
            int r, j;

            for (int m = 0; m < n; m++)
            {
                for (r = n - 1; r >= 0; r--)
                {
                    s = dl[r] * z[m][r];
                    for (j = r - 1; j >= 0; j--)
                    {
                        s += b[r][j] * z[m][j];
                    }
                    z[m][r] = s;
                }
            }

            return;
        }
    }
}

using System;

namespace Selratia.Computation.Numerics.Matrix
{
    /// <summary>
    /// A helper class to work with matricies.
    /// </summary>
    public class Simq
    {
        /// <summary>
        /// Calculates the simq.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">The b.</param>
        /// <param name="n">The n.</param>
        /// <returns>0 ok, 1 singular matrix</returns>
        public static int CalculateSimq(double[][] a, double[] b, int n)
        {
            // Gauss-Jordan elimination with partial pivoting for a x = b over n rows. The solution
            // replaces b and a is overwritten. Example: a = [[2, 1], [1, 3]] and b = [3, 5] give b
            // = [0.8, 1.4].
            int i, j, k, ip;
            double vv, v;


            // start of elimination procedure 
            for (k = 0; k < n; k++)
            {
                // partial pivoting procedure: find row with largest leftmost non-zero element
                vv = a[k][k];
                ip = k;

                for (i = k + 1; i < n; i++)
                {
                    if (Math.Abs(vv) < Math.Abs(a[i][k]))
                    {
                        vv = a[i][k];
                        ip = i;
                    }
                }

                // check singularity of matrix
                if (Math.Abs(vv) < 1e-16)
                {
                    // Uses an absolute threshold of 1e-16 whatever the scale of the matrix.
                    // Returns 1 with a and b partly modified.
                    return 1;
                }
                else
                {
                    vv = 1.0 / vv;
                }

                // check whether current row needs to be interchanged with pivotal row. If so, interchange rows
                if (ip > k)
                {
                    // Columns left of k are already eliminated and never read again, so only j >=
                    // k is swapped.
                    for (j = k; j < n; j++)
                    {
                        v = a[k][j];
                        a[k][j] = a[ip][j];
                        a[ip][j] = v;
                    }

                    v = b[k];
                    b[k] = b[ip];
                    b[ip] = v;
                }

                // normalization of pivotal row ("normalized pivotal row") -> update kth row
                for (j = k + 1; j < n; j++)
                {
                    // The pivot entry itself is not set to 1 because later steps never read it.
                    a[k][j] *= vv;
                }

                // normalization of reference column -> update rhs
                b[k] *= vv;

                // for all n-1 rows that are not the reference row, eliminate right of reference element
                for (i = 0; i < n; i++)
                {
                    if (i != k)
                    {
                        // eliminate right of reference element: left of reference element is already zero, do not compute
                        for (j = k + 1; j < n; j++)
                        {
                            // a[i][k] serves as the multiplier and is not zeroed, since column k
                            // is not read after this step.
                            a[i][j] -= a[i][k] * a[k][j];
                        }

                        b[i] -= a[i][k] * b[k];
                    }
                }
            }

            // elimination procedure has been completed

            return 0;
        }

        /// <summary>
        /// Calculates the Matrix multiplication using Simq.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <param name="n">n.</param>
        /// <param name="nb">nb.</param>
        /// <returns>0 or 1 if singular</returns>
        public static int SimqMult(double[][] a, double[][] b, int n, int nb)
        {
            {
                // Same elimination for nb right-hand sides, each stored as its own array, so
                // b[j][k] is row k of right-hand side j. Passing identity rows returns the columns
                // of the inverse, which leaves b as the transpose of a^-1.
                int i, j, k, ip;
                double vv, v;

                // start of elimination procedure
                for (k = 0; k < n; k++)
                {
                    // partial pivoting procedure: find row with largest leftmost non-zero element
                    vv = a[k][k];
                    ip = k;

                    for (i = k + 1; i < n; i++)
                    {
                        if (Math.Abs(vv) < Math.Abs(a[i][k]))
                        {
                            vv = a[i][k];
                            ip = i;
                        }
                    }

                    // check singularity of matrix
                    if (Math.Abs(vv) < 1e-16)
                    {
                        return 1;
                    }
                    else
                    {
                        vv = 1.0 / vv;
                    }

                    // check whether current row needs to be interchanged with pivotal row. If so, interchange rows
                    if (ip > k)
                    {
                        for (j = k; j < n; j++)
                        {
                            v = a[k][j];
                            a[k][j] = a[ip][j];
                            a[ip][j] = v;
                        }

                        // Swaps entries k and ip inside each right-hand side array, not the arrays
                        // themselves.
                        for (j = 0; j < nb; j++)
                        {
                            v = b[j][k];
                            b[j][k] = b[j][ip];
                            b[j][ip] = v;
                        }
                    }

                    // normalization of pivotal row ("normalized pivotal row") -> update kth row
                    for (j = k + 1; j < n; j++)
                    {
                        a[k][j] *= vv;
                    }

                    // normalization of reference column -> update rhs
                    for (j = 0; j < nb; j++)
                    {
                        b[j][k] *= vv;
                    }

                    // for all n-1 rows that are not the reference row, eliminate right of reference element
                    for (i = 0; i < n; i++)
                    {
                        if (i != k)
                        {
                            // eliminate right of reference element: left of reference element is already zero, do not compute
                            for (j = k + 1; j < n; j++)
                            {
                                a[i][j] -= a[i][k] * a[k][j];
                            }

                            for (j = 0; j < nb; j++)
                            {
                                b[j][i] -= a[i][k] * b[j][k];
                            }
                        }
                    }
                }
            }

            return 0;
        }
    }
}

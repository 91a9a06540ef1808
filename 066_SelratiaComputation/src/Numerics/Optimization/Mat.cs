namespace Selratia.Computation.Numerics.Optimization
{
    using System;

    /// <summary>
    /// Least-squares helpers that overwrite the arrays passed in. Matrices c and a are stored
    /// transposed, with one row per unknown and one column per equation.
    /// </summary>
    public static class Mat
    {
        /// <summary>
        /// The VSS identifier
        /// </summary>
        public static string VssId = "$Id$";

        /// <summary>
        /// Represents the Function object, which points to a user-
        ///  defined function which calculates the values of the functions 
        ///  F1 ... Fm for a given set of arguments X1 ... Xn. A pointer to this
        ///  function must be passed to Taylor() and Bubi().
        /// </summary>
        /// <param name="p">The arguments n double values X1 ... Xn</param>
        /// <param name="f">The values of the m calculated functions</param>
        public delegate void Function(double[] p, double[] f);

        /* 
         *
         * Functions for calculation  of orthogonal transformations 
         * 
         */

        /// <summary>
        /// Calculates the orthogonal transformations.
        /// </summary>
        /// <param name="c">Matrix to be transformed.</param>
        /// <param name="d">Unknown vector. Right-hand vector on exit.</param>
        /// <param name="x">Solution vector</param>
        /// <param name="r">Extension  of matrix c for internal use and calculating the jacobian</param>
        /// <param name="m">Number of equations</param>
        /// <param name="n">Number of unknowns n &lt;= m</param>
        /// <returns>0 values ok. 1 singular matrix </returns>
        public static int Ortho(double[,] c, double[] d, double[] x, double[,] r, int m, int n)
        {
            if (n > m)
            {
                throw new ArgumentException("More unknowns than equations");
            }

            int mm1 = m - 1, nm1 = n - 1;

            if (nm1 > c.GetUpperBound(0)
                || mm1 > c.GetUpperBound(1)
                || mm1 > d.GetUpperBound(0)
                || nm1 > x.GetUpperBound(0)
                || nm1 > r.GetUpperBound(0)
                || nm1 > r.GetUpperBound(1))
            {
                throw new ArgumentException("Matrix or vector dimensioned too small");
            }

            double[] v = new double[n];
            double sum;

            // Modified Gram-Schmidt on the rows of c. Each row loses its projections onto the
            // earlier orthonormal rows, the dot products go into the upper triangle of r, and the
            // row is then normalized. Afterwards the original rows equal R transposed times the
            // orthonormal rows.
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < i; j++)
                {
                    r[j, i] = 0.0;

                    for (int k = 0; k < m; k++)
                    {
                        r[j, i] += c[j, k] * c[i, k];
                    }

                    for (int k = 0; k < m; k++)
                    {
                        c[i, k] -= r[j, i] * c[j, k];
                    }
                }

                sum = 0.0;

                for (int k = 0; k < m; k++)
                {
                    sum += c[i, k] * c[i, k];
                }

                // A row with nothing left after projection means the columns are linearly
                // dependent. Returns 1 with c and r partly overwritten and x untouched.
                if (sum <= 0.0)
                {
                    return 1;
                }

                r[i, i] = Math.Sqrt(sum);
                for (int k = 0; k < m; k++)
                {
                    c[i, k] /= r[i, i];
                }
            }

            // d is negated and then stripped of its projections, which are collected in v. On exit
            // d holds the negated least-squares residual.
            for (int k = 0; k < m; k++)
            {
                d[k] = -d[k];
            }

            for (int i = 0; i < n; i++)
            {
                /* - vector-matrix multiplication v =d*c*/
                v[i] = 0.0;
                for (int k = 0; k < m; k++)
                {
                    v[i] += c[i, k] * d[k];
                }

                /* - new d = d - v*c */
                for (int k = 0; k < m; k++)
                {
                    d[k] -= v[i] * c[i, k];
                }
            }

            // Back substitution solves R x = -v, which gives the least-squares solution of the
            // system for the original d.
            for (int i = nm1; i >= 0; i--)
            {
                sum = v[i];

                for (int j = i + 1; j < n; j++)
                {
                    sum += x[j] * r[i, j];
                }

                x[i] = -sum / r[i, i];
            }

            return 0;
        }

        /// <summary>
        /// Calculates the covariances.
        /// </summary>
        /// <param name="r">Upper triangle R of the Cholesky decomposition.</param>
        /// <param name="b">Array b for calculation of errors.</param>
        /// <param name="m">Number of equations.</param>
        /// <param name="n">Number of unknowns.</param>
        /// <returns></returns>
        public static double Covar(double[,] r, double[] b, int m, int n)
        {
            int k;
            double sum;

            // Inverts the upper triangle R in place, column by column. Each column reads only
            // earlier columns, which are already inverted.
            for (int j = 0; j < n; j++)
            {
                for (int i = 0; i < j; i++)
                {
                    sum = 0.0;

                    for (k = i; k < j; k++)
                    {
                        sum += r[k, j] * r[i, k];
                    }

                    r[i, j] = -sum / r[j, j];
                }

                r[j, j] = 1.0 / r[j, j];
            }

            // Builds (R^T R)^-1 = R^-1 R^-T into the lower triangle and the diagonal. The strict
            // upper triangle still holds R^-1 while it is being read.
            for (int j = n - 1; j >= 0; j--)
            {
                for (int i = 0; i <= j; i++)
                {
                    sum = 0.0;

                    for (k = j; k < n; k++)
                    {
                        sum += r[j, k] * r[i, k];
                    }

                    r[j, i] = sum;
                }
            }

            double res = 0.0;
            for (int i = 0; i < m; i++)
            {
                res += b[i] * b[i];
            }

            // Residual variance divided by the degrees of freedom m - n. When m == n, the raw sum
            // of squares is kept.
            if (m > n)
            {
                res /= (m - n);
            }

            // The diagonal becomes variances, the lower triangle covariances and the upper
            // triangle correlation coefficients. r[i,i] for i > j is read before it is scaled at
            // step i, so the unscaled values give the same correlation.
            for (int j = 0; j < n; j++)
            {
                sum = Math.Sqrt(r[j, j]);

                r[j, j] *= res;

                for (int i = j + 1; i < n; i++)
                {
                    r[j, i] = r[i, j] / (sum * Math.Sqrt(r[i, i]));
                    r[i, j] *= res;
                }
            }

            // Standard error of the residuals.
            return (Math.Sqrt(res));
        }



        /* 
         *
         * Minimum search using Taylor series 
         * 
         */

        /// <summary>
        /// Searches for a minimum of a function likely non-linear by Taylor series expansion and Levenberg-Marquart algorithm.
        /// </summary>
        /// <param name="func">Pointer to the function to be minimized. See Function for more details.</param>
        /// <param name="x">Array of length n for the start values and for the result.</param>
        /// <param name="h">Array of length n for the h values.</param>
        /// <param name="c">Output: extended covariance matrix r.  df0   df0     /df0   df0   \       \
        /// df_sol^2 * |  - * R * (- - R  ) ;  R = 1 / sqrt|  - * - * ---- * ----       |       |
        /// \df_k  df_l  \df_l  df_k /       \df_k  df_l / </param>
        /// <param name="r">Output: One-dimensional array of length n of the errors of the x'[i] values.</param>
        /// <param name="f">Array of length m for the results of func. Results of Func() at X[i]-H[i]/2.</param>
        /// <param name="s">standard error of the residuals f[k]</param>
        /// <param name="itmax">Max. number of iterations.</param>
        /// <param name="m">Number of functions</param>
        /// <param name="n">Number of arguments.</param>
        /// <param name="lambda">Levenberg-Marquart algorithm. -1 starting value at first call, must be defined properly!</param>
        /// <returns>0 Everything ok, minimum found, 1 No convergence after  itmax  tries, but result is near minimum., 2 Singular matrix: No additional information. 3 Singular matrix: No inversion possible. - at least some H values equal 0. 4 m &lt; n - adjustment cannot be calculated</returns>
        public static int Taylor(
            Function func,
            double[] x,
            double[] h,
            double[,] c,
            double[] r,
            double[] f,
            ref double s,
            int itmax,
            int m,
            int n,
            ref double lambda)
        {
            int i, j, k, q;

            /* How many free parameters  */
            int nzero = n;

            // Parameters with h == 0 are held fixed and left out of the fit.
            for (i = 0; i < n; i++)
            {
                if (h[i] == 0.0)
                {
                    nzero--;
                }
            }

            /* Check if the system is definable */
            if (nzero > m)
            {
                return 4;
            }

            // A negative lambda selects the starting damping 0.0001. Zero leaves out the damping
            // rows for this call.
            if (lambda < 0.0)
            {
                lambda = 0.0001;
            }

            int modNzero = 0;

            if (lambda != 0.0)
            {
                modNzero = nzero;
            }

            /* Modified vector, bmod, for errors and including lambda-part */
            double[] b0km = new double[m];
            double[] b1km = new double[m];
            double[] dm = new double[n];

            /* Extended (m+nzero) X (nzero)-Matrix */
            double[,] a = new double[nzero, m + modNzero];
            // The nzero extra entries stay zero as the targets of the damping rows.
            double[] bmod = new double[m + modNzero];

            double[,] mat = new double[nzero, nzero];

            func(x, bmod);

            double t = 0.0;

            // t is the current sum of squared residuals that a step must beat.
            for (i = 0; i < m; i++)
            {
                t += bmod[i] * bmod[i];
            }

            int Ortho_ret = 1;
            var s2 = 0.0;

            for (q = 0; q < itmax; q++)
            {
                Ortho_ret = 1;

                // i counts free parameters and j counts all parameters, skipping those with h ==
                // 0.
                for (i = j = 0; i < nzero; j++, i++)
                {
                    while (h[j] == 0.0)
                    {
                        j++;
                    }

                    var f1 = x[j];
                    var f2 = h[j];

                    var hj = f2 + f2;
                    x[j] = x[j] + f2;

                    func(x, b0km);
                    x[j] -= hj;

                    func(x, b1km);

                    // x[j] is restored from the saved value instead of by undoing the two shifts,
                    // so no rounding drift builds up.
                    x[j] = f1;
                    hj = 1.0 / hj;

                    /* Calculation of the extended Gradient - matrix a */
                    for (k = 0; k < m; k++)
                    {
                        // Central difference: (F(x + h) - F(x - h)) / (2h) gives the derivatives
                        // for parameter j.
                        a[i, k] = hj * (b0km[k] - b1km[k]);
                    }

                    if (modNzero > 0)
                    {
                        s2 = 0.0;

                        for (k = 0; k < m; k++)
                        {
                            s2 += a[i, k] * a[i, k];
                        }

                        for (k = 0; k < nzero; k++)
                        {
                            a[i, m + k] = 0.0;
                        }

                        // The damping entry is scaled by the squared norm of the derivative row.
                        // Example: lambda 0.0001 with squared norm 4 gives sqrt(0.0004) = 0.02.
                        a[i, m + i] = Math.Sqrt(lambda * s2);
                        bmod[m + i] = 0.0;
                    }
                }

                // Solves for the step dm. mat receives R for the covariance step, and bmod is
                // overwritten with the negated residual.
                if (Mat.Ortho(a, bmod, dm, mat, m + modNzero, nzero) != 0)
                {
                    func(x, f);
                    return 3;
                }

                var found = true;

                for (i = j = 0; i < nzero; j++, i++)
                {
                    while (h[j] == 0.0)
                    {
                        j++;
                    }

                    x[j] -= dm[i];

                    // Counts as converged only when every step component is within its h.
                    if (Math.Abs(dm[i]) > h[j])
                    {
                        found = false;
                    }
                }

                if (found)
                {
                    Ortho_ret = 0;
                    break;
                }
                else
                {
                    var ratio = 1.0;
                    var s1 = 1.0;
                    if (modNzero > 0)
                    {
                        // Damping is relaxed once after each fitted step and tripled for each
                        // halving below.
                        lambda /= 100.0;
                    }

                    // Line search: tries x - dm, then x - dm/2, x - dm/4 and so on, for up to 16
                    // evaluations, until the sum of squares drops below t.
                    for (i = 0; i < 16; i++)
                    {
                        func(x, bmod);
                        s1 = 0.0;

                        for (j = 0; j < m; j++)
                        {
                            s1 += bmod[j] * bmod[j];
                        }

                        if (s1 < t)
                        {
                            break;
                        }

                        ratio *= 0.5;

                        if (modNzero > 0)
                        {
                            lambda *= 3.0;
                        }

                        for (j = k = 0; j < nzero; k++, j++)
                        {
                            while (h[k] == 0.0)
                            {
                                k++;
                            }

                            x[k] += ratio * dm[j];
                        }
                    }

                    // All 16 tries failed. Returns 2 with x left at the start point minus
                    // dm/65536.
                    if (i == 16)
                    {
                        Ortho_ret = 2;
                        break;
                    }

                    ratio = s1 / t;
                    t = s1;

                    // Stops when the sum fell by less than 0.001 percent (for example from 2.0 to
                    // 1.99999) or is below 1e-11.
                    if (ratio > 0.99999 || t < 1e-11)
                    {
                        Ortho_ret = 0;
                        break;
                    }
                }
            }

            /* return function values F at point x */
            func(x, f);

            /* return standard error s of residuals f[k] */
            s = Mat.Covar(mat, f, m, nzero);

            /* Return of the covariance extended matrix C and the error */
            for (i = q = 0; i < n; i++)
            {
                // Rows and columns for fixed parameters are set to zero. Free entries come from
                // mat: covariances below the diagonal and correlation coefficients above it. r
                // receives the standard error of each free parameter.
                if (h[i] == 0.0)
                {
                    if (c != null)
                    {
                        for (j = 0; j < n; j++)
                        {
                            c[i, j] = 0.0;
                        }
                    }

                    if (r != null)
                    {
                        r[i] = 0.0;
                    }
                }
                else
                {
                    if (c != null)
                    {
                        int k1;

                        j = k1 = 0;

                        for (; j < n; j++)
                        {
                            if (h[j] == 0.0)
                            {
                                c[i, j] = 0.0;
                            }
                            else
                            {
                                c[i, j] = mat[q, k1];
                                k1++;
                            }
                        }
                    }

                    if (r != null)
                    {
                        r[i] = Math.Sqrt(mat[q, q]);
                    }

                    q++;
                }
            }

            return Ortho_ret;
        }

        /// <summary>
        /// Steps x[0] upward from 0 while f[0] &gt;= 0. Each change of sign reverses the direction
        /// and divides the step by 3, so x[0] ends near a point where f[0] changes sign. k needs at
        /// least six entries, and the first step is a third of the largest of k[2], k[3] and k[5].
        /// </summary>
        public static void Bubi(Function func, double[] x, double[] k, int itmax)
        {
            double[] f = new double[1];
            var krit = Math.Max(k[5], Math.Max(k[2], k[3]));

            var xm = 0.0;
            var ds = krit / 3.0;
            var first = true;

            int itry = 0;

            // Runs at most itmax + 1 evaluations. Example: a first step of 0.3 shrinks through
            // 0.1, 0.033, 0.011, 0.0037 and 0.0012 to 0.0004 after six sign changes, which ends
            // the loop.
            do
            {
                itry++;

                xm = first ? xm + ds : xm - ds;

                x[0] = xm;

                func(x, f);

                if (f[0] < 0)
                {
                    if (first)
                    {
                        first = false;
                        ds /= 3.0;
                    }
                }
                else
                {
                    if (!first)
                    {
                        first = true;
                        ds /= 3.0;
                    }
                }
            }
            while (ds > 0.001 && itry <= itmax);
        }
    }
}

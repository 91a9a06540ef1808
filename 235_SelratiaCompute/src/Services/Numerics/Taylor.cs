/*
 * Fits parameters x by damped Gauss-Newton least squares on the residuals func writes, using
 * central-difference derivatives. Each iteration builds derivative rows, optionally appends
 * damping rows, and gets a step dr from Ortho.Calculate. The step is then accepted as converged or
 * backed off until the sum of squares drops. Parameters whose h is 0 never change. Returns 0 when
 * converged, 1 when itmax runs out, 2 when backing off fails and 4 when free parameters outnumber
 * residuals.
 */
using System;

namespace Selratia.Compute.Services.Numerics
{
    public static class Taylor
    {
        /// <summary>
        /// func must fill the first m entries of f from p. It may receive arrays of length m or m +
        /// nv.
        /// </summary>
        public delegate void Function(double[] p, double[] f);

        public static int Calculate(Function func, double[] x, double[] h, double[] f, ref double s, int itmax, int m, int n, ref double lambda)
        {
            int nv, i, j, k, lmd, iteration;
            double rr, pp, os;
            bool isflag;

            nv = n;
            for (i = 0; i < n; i++)
            {
                if (h[i] == 0.0)
                {
                    nv--;
                }
            }

            // Three free parameters with two residuals, for example, return 4 before func is ever
            // called.
            if (nv > m)
            {
                return (4);
            }

            // A negative lambda selects 0.0001, while exactly 0 turns damping off (lmd = 0, no
            // extra rows).
            if (lambda < 0.0)
            {
                lambda = 0.0001;
            }

            lmd = (lambda == 0.0) ? 0 : nv;

            double[] f1 = new double[m];
            double[] f2 = new double[m];
            double[] dr = new double[n];
            double[][] at = new double[nv][];

            double[][] b = new double[nv][];

            for (i = 0; i < nv; i++)
            {
                at[i] = new double[m + lmd];
                b[i] = new double[nv];
            }

            double[] f0 = new double[m + lmd];

            func(x, f0);

            pp = 0.0;
            for (i = 0; i < m; i++)
            {
                pp += (double)(f0[i] * f0[i]);
            }

            int result = 1;
            for (iteration = 0; iteration < itmax; iteration++)
            {
                result = 1;
                for (i = j = 0; i < nv; j++)
                {
                    if (h[j] == 0.0)
                    {
                        continue;
                    }

                    os = x[j];

                    // rr becomes 2h, so each row is (f(x + h) - f(x - h)) / 2h. x[j] is restored
                    // so that later parameters are differenced at the unperturbed point.
                    rr = h[j];
                    rr += rr;

                    x[j] += h[j];
                    func(x, f1);
                    x[j] -= rr;
                    func(x, f2);
                    x[j] = os;

                    rr = 1 / rr;
                    for (k = 0; k < m; k++)
                    {
                        at[i][k] = rr * (f1[k] - f2[k]);
                    }

                    if (lmd > 0)
                    {
                        os = 0.0;
                        for (k = 0; k < m; k++)
                        {
                            os += at[i][k] * at[i][k];
                        }

                        for (k = 0; k < nv; k++)
                        {
                            at[i][m + k] = 0.0;
                        }

                        // The damping entry is sqrt(lambda) times this row's norm, e.g. lambda
                        // 0.0001 and norm 5 give 0.05. Its residual slot is zero.
                        at[i][m + i] = (double)System.Math.Sqrt(lambda * os);
                        f0[m + i] = 0.0;
                    }
                    i++;
                }

                Ortho.Calculate(at, f0, dr, b, m + lmd, nv);

                isflag = true;
                for (i = j = 0; i < nv; j++)
                {
                    if (h[j] == 0.0)
                    {
                        continue;
                    }

                    // The fit counts as converged only if every free parameter moved by no more
                    // than its own h.
                    x[j] -= dr[i];
                    if (System.Math.Abs(dr[i]) > h[j])
                    {
                        isflag = false;
                    }
                    i++;
                }

                if (isflag)
                {
                    result = 0;
                    break;
                }
                else
                {
                    double dh;

                    dh = 1.0;
                    rr = 1.0;
                    if (lmd > 0)
                    {
                        lambda /= 100.0;
                    }

                    for (k = 0; k < 16; k++)
                    {
                        func(x, f0);
                        rr = 0.0;
                        for (i = 0; i < m; i++)
                        {
                            rr += (double)(f0[i] * f0[i]);
                        }

                        if (rr < pp)
                        {
                            break;
                        }

                        // Each failed trial halves dh and steps back along dr: x - dr/2, then x -
                        // dr/4, and so on, while damping triples each time. Sixteen failures give
                        // 2.
                        dh *= 0.5;
                        if (lmd > 0)
                        {
                            lambda *= 3.0;
                        }

                        for (i = j = 0; i < nv; j++)
                        {
                            if (h[j] == 0.0)
                            {
                                continue;
                            }
                            x[j] += dh * dr[i];
                            i++;
                        }
                    }

                    if (k == 16)
                    {
                        result = 2;
                        break;
                    }

                    dh = rr / pp;
                    pp = rr;

                    // A ratio above 0.99999 (under 0.001% improvement) or a sum below 1e-11 counts
                    // as converged.
                    if (dh > 0.99999 || pp < 1e-11)
                    {
                        result = 0;
                        break;
                    }
                }
            }

            // Final residuals are written to f for every result except 4, and s is set from
            // Covar.Calculate on the last b.
            func(x, f);
            s = Covar.Calculate(b, f, m, nv);
            return result;
        }

    }
}

using System;

namespace Selratia.Compute.Services.Numerics;

public class CubicSpline
{
    private const double Eps = 2.220446049250313e-16; // eps from float.h

    /// <summary>
    /// Calculate the coefficients b:, c:, d: of a Cubic Spline by the method due due to Forsythe et al.
    /// </summary>
    /// <param name="x">contains the independent varable whose values must be in ascending order</param>
    /// <param name="y">contains the dependent variable</param>
    /// <returns>error code (0 = OK)</returns>
    public static int Spline(int n, double[] x, double[] y, double marg0, double margN, int margCond, double[] b, double[] c, double[] d)
    {
        int i;

        // n is decremented here: from now on n is the index of the last point and the number of
        // intervals, while s still has the original length.
        double[] s = new double[n--];
        double[] h = new double[n];

        // Needs at least four points (three intervals); returns 2 otherwise.
        if (n < 3)
            return 2;

        i = 0;
        for (; i <= n - 1; i++)
        {
            h[i] = x[i + 1] - x[i];
            // Knots must be strictly increasing; returns -(i + 1) for the first bad interval, so
            // every such code is negative and distinct from success.
            if (h[i] <= 0.0)
                return -(i + 1);
        }

        i = 0;
        for (; i <= n - 2; i++)
        {
            // Right-hand side of the tridiagonal system for the interior second-derivative
            // coefficients; b, d and c hold the lower, main and upper diagonals.
            s[i] = 3.0 * ((y[i + 2] - y[i + 1]) / h[i + 1] - (y[i + 1] - y[i]) / h[i]);
            b[i] = h[i];
            c[i] = h[i + 1];
            d[i] = 2.0 * (h[i] + h[i + 1]);
        }

        // Adjusts the first and last equations for the chosen end condition before solving; a
        // second switch below fills in c[0] and c[n] to match.
        switch (margCond)
        {
            case 0: // quadratic end conditions
                // With the n >= 3 check above this branch is never reached.
                if (n == 2) // but n=3 so special case
                {
                    s[0] = s[0] / 3.0;
                    d[0] = d[0] / 2.0;
                }
                else
                {
                    s[0] = s[0] * h[1] / (h[0] + h[1]);
                    s[n - 2] = s[n - 2] * h[n - 2] / (h[n - 1] + h[n - 2]);
                    d[0] = d[0] - h[0];
                    d[n - 2] = d[n - 2] - h[n - 1];
                    c[0] = c[0] - h[0];
                    b[n - 2] = b[n - 2] - h[n - 1];
                }
            break;

            case 1: // slope at end points specified in marg0 and margN
                s[0] = s[0] - 1.5 * ((y[1] - y[0]) / h[0] - marg0);
                s[n - 2] = s[n - 2] - 1.5 * (margN - (y[n] - y[n - 1]) / h[n - 1]);
                d[0] = d[0] - h[0] / 2.0;
                d[n - 2] = d[n - 2] - h[n - 1] / 2.0;
                break;

            case 2: // second derivative at end points specified in marg0 and margN
                s[0] = s[0] - h[0] * marg0 / 2.0;
                s[n - 2] = s[n - 2] - h[n - 1] * margN / 2.0;
                break;

            case 3: // periodic end points
                s[0] = s[0] + marg0 * h[0] * h[0] / 2.0;
                s[n - 2] = s[n - 2] - margN * h[n - 1] * h[n - 1] / 2.0;
                d[0] = d[0] + h[0];
                d[n - 2] = d[n - 2] + h[n - 1];
                break;

            default:
                return 1; // invalid margcond
        }

        // Condition matches only when n is 2, which the earlier check has already ruled out.
        if (n - 1 == 1) // n=3
        {
            c[1] = s[0] / d[0];
        }
        else
        {
            // Errors from Trdiag (1 or 2) are shifted to 4 or 5 so they do not collide with this
            // method's own codes.
            int ierr = Trdiag(n - 1, b, d, c, s, 0);

            if (ierr != 0)
                return ierr + 3; // tridiagonal system has no solution

            i = 0;
            for (; i <= n - 2; i++)
                c[i + 1] = s[i];
        }

        switch (margCond)
        {
            case 0: // quadratic end conditions
                if (n == 2)
                {
                    c[0] = c[2] = c[1];
                }
                else
                {
                    // Quadratic end condition: extrapolates c linearly from the two nearest
                    // interior values.
                    c[0] = c[1] + h[0] * (c[1] - c[2]) / h[1];
                    c[n] = c[n - 1] + h[n - 1] * (c[n - 1] - c[n - 2]) / h[n - 2];
                }
            break;

            case 1: // slope at end points specified in marg0 and margN
                c[0] = 1.5 * ((y[1] - y[0]) / h[0] - marg0);
                c[0] = (c[0] - c[1] * h[0] / 2.0) / h[0];
                c[n] = -1.5 * ((y[n] - y[n - 1]) / h[n - 1] - margN);
                c[n] = (c[n] - c[n - 1] * h[n - 1] / 2.0) / h[n - 1];
                break;

            case 2: // second derivative at end points specified in marg0 and margN
                c[0] = marg0 / 2.0;
                c[n] = margN / 2.0;
                break;

            case 3: // periodic end points
                c[0] = c[1] - marg0 * h[0] / 2.0;
                c[n] = c[n - 1] + margN * h[n - 1] / 2.0;
                break;
        }

        i = 0;
        for (; i <= n - 1; i++)
        {
            // b and d are recomputed from c, overwriting the diagonals used by the solver.
            b[i] = (y[i + 1] - y[i]) / h[i] - h[i] * (c[i + 1] + 2.0 * c[i]) / 3.0;
            d[i] = (c[i + 1] - c[i]) / (3.0 * h[i]);
        }

        return 0;
    }

    /// <summary>
    /// Evaluates the Spline function.
    /// </summary>
    /// <param name="x0">the ordinate (must be in ascending order, i.e. the array must be sorted)</param>
    /// <param name="n">size of the input arrays b, c, d, x (=n-1 in some cases)</param>
    /// <param name="a">contains the original entries of the array y:</param>
    /// <param name="b">the coefficients of the Cubic Spline (e.g., get from Spline())</param>
    /// <param name="c">the coefficients of the Cubic Spline (e.g., get from Spline())</param>
    /// <param name="d">the coefficients of the Cubic Spline (e.g., get from Spline())</param>
    /// <param name="x">the x-values (independent variable)</param>
    /// <returns>
    /// the ordinate = Cubic Spline(x0) <br/>
    /// </returns>
    public static double Spval(int n, double x0, double[] a, double[] b, double[] c, double[] d, double[] x)
    {
        // Binary search for the interval with x[j] <= x0 < x[j+1]; values outside the range use
        // the first or last interval and are extrapolated.
        int j = 0;
        int k = n;

        // Shift binds more loosely than addition, so this is (j + k) / 2.
        int i = j + k >> 1;
        while (i != j)
        {
            if (x0 < x[i]) k = i; else j = i;
            i = j + k >> 1;
        }

        // The polynomial is evaluated relative to the left knot of the interval, in Horner form.
        x0 -= x[j];

        return ((d[j] * x0 + c[j]) * x0 + b[j]) * x0 + a[j];
    }

    /// <summary>
    /// Solves a tridiagonal system of linear equations.
    /// </summary>
    /// <param name="n">the number of equations</param>
    /// <param name="lower">the lower diagonal (coefficients a_j)</param>
    /// <param name="diag">the main diagonal (the coefficients b_j)</param>
    /// <param name="upper">the upper diagonal (the coefficients c_j)</param>
    /// <param name="b">the RHS (d_j)</param>
    /// <param name="rep">
    ///         if 1, the vectors a, b, and c are unchanged (I.e. the diagonal of a is saved previously).
    ///         This is used in repeated calls in order to economize on the factorization procedure.
    /// </param>
    /// <returns>
    /// 0: no error, 1: n is < 2, 2: a diagonal element is very near zero
    /// </returns>
    private static int Trdiag(int n, double[] lower, double[] diag, double[] upper, double[] b, int rep)
    {
        // Unpivoted LU factorisation; stops with 2 when a pivot is smaller than machine epsilon
        // rather than dividing by it.
        if (n < 2) return 1;

        int i;
        // When rep is nonzero, lower and diag are assumed to be factored already and only the
        // forward and back substitutions are run.
        if (rep == 0)
        {
            i = 1;
            for (; i < n; i++)
            {
                if (Math.Abs(diag[i - 1]) < Eps) return 2;
                lower[i] /= diag[i - 1];
                diag[i] -= lower[i] * upper[i - 1];
            }
        }

        if (Math.Abs(diag[n - 1]) < Eps) return 2;

        // The solution replaces b in place.
        i = 1;
        for (; i < n; i++)
            b[i] -= lower[i] * b[i - 1];

        b[n - 1] /= diag[n - 1];

        i = n - 2;
        for (; i >= 0; i--)
            b[i] = (b[i] - upper[i] * b[i + 1]) / diag[i];

        return 0;
    }

}

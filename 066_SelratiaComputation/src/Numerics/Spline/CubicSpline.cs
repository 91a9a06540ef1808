/*
 * Builds and evaluates an interpolating cubic spline through nodes whose x values strictly
 * increase. Spline sets up a tridiagonal system for the quadratic coefficients c at the inner
 * nodes and folds the chosen end condition into its first and last rows. It then solves the system
 * with Trdiag and derives the linear and cubic coefficients from c. The arrays b, c and d act as
 * workspace first and hold the result afterwards. Spval finds the node interval by binary search
 * and evaluates the cubic there, with the caller passing the node y values as a.
 */
namespace Selratia.Computation.Numerics.Spline;

public class CubicSpline
{
    /// <summary>
    /// Trdiag treats any pivot whose magnitude is below this value as zero.
    /// </summary>
    private const double Eps = 2.220446049250313E-16;
        
    /// <summary>
    /// Solution for cubic splines
    /// </summary>
    public static int Spline(int n, double[] x, double[] y,
                  double marg0, double margN,
                  int margCond, double[] b, double[] c, double[] d)
    {
        var i = 0;
        var h = new double[n - 1];
        // r gets one slot per node. After the post-decrement, n is the index of the last node,
        // which is also the interval count, and nm2 is the last row of the inner system. Example:
        // five nodes give h of length 4, n = 4, nm2 = 2 and a three-row system for c[1..3].
        var r = new double[n--];
        var nm2 = n - 2;

        // Return codes: 0 on success, 1 for an unknown margCond, 2 for fewer than four nodes, 4 or
        // 5 when the tridiagonal solve fails, and -(i + 1) when the node at i + 1 does not lie above
        // the one at i.
        if (n < 3)
        {
            return 2;
        }
            
        // Computes the widths of the n intervals. A zero or negative width stops the method before
        // b, c or d is written.
        for (i = 0; i <= n - 1; i++)
        {
            h[i] = x[i + 1] - x[i];
            if (h[i] <= 0.0)
            {
                return -(i + 1); /* Now not any more: ord. not incr. */
            }
        }
            
        // Row i is the continuity equation for c[i+1]: h[i]·c[i] + 2(h[i]+h[i+1])·c[i+1] +
        // h[i+1]·c[i+2] = r[i]. b holds the sub-diagonal, d the diagonal and c the super-diagonal.
        for (i = 0; i <= n - 2; i++)
        {
            r[i] = 3 * ((y[i + 2] - y[i + 1]) / h[i + 1] - (y[i + 1] - y[i])
                / h[i]);
            b[i] = h[i];
            c[i] = h[i + 1];
            d[i] = 2 * (h[i] + h[i + 1]);
        }
        // margCond decides what marg0 and margN mean. Case 0 ignores them and keeps the third
        // derivative the same across the first two and the last two intervals. Cases 1, 2 and 3
        // take them as the first, second and third derivatives at the two ends. Each case folds
        // c[0] and c[n] into the first and last rows.
        switch (margCond)
        {
            case 0:
                if (n == 2)
                {
                    r[0] /= 3;
                    d[0] *= 0.5;
                }
                else
                {
                    r[0] *= h[1] / (h[0] + h[1]);
                    r[nm2] *= h[nm2] / (h[n - 1] + h[nm2]);
                    d[0] -= h[0];
                    d[nm2] -= h[n - 1];
                    c[0] -= h[0];
                    b[nm2] -= h[n - 1];
                }
                break;
            case 1:
                r[0] -= 1.5 * ((y[1] - y[0]) / h[0] - marg0);
                r[nm2] -= 1.5 * (margN - (y[n] - y[n - 1]) / h[n - 1]);
                d[0] -= h[0] * 0.5;
                d[nm2] -= h[n - 1] * 0.5;
                break;
            case 2:
                r[0] -= h[0] * marg0 * 0.5;
                r[nm2] -= h[n - 1] * margN * 0.5;
                break;
            case 3:
                r[0] += marg0 * h[0] * h[0] * 0.5;
                r[nm2] -= margN * h[n - 1] * h[n - 1] * 0.5;
                d[0] += h[0];
                d[nm2] += h[n - 1];
                break;
            default:
                return 1;
        }
        if (n - 1 == 1)
        {
            c[1] = r[0] / d[0];
        }
        else
        {
            // Trdiag solves in place into r and overwrites b and d with its factors. Its failure
            // codes 1 and 2 are passed on as 4 and 5.
            var hh = Trdiag(n - 1, b, d, c, r, 0);
            if (hh != 0)
            {
                return hh + 3;
            }
            for (i = 0; i <= n - 2; i++)
            {
                c[i + 1] = r[i];
            }
        }
            
        // Recovers c[0] and c[n] from the same end condition. Case 0 extrapolates c linearly, and
        // case 1 uses the relation between the given end slope and c. Case 2 halves the given
        // second derivative, since s'' = 2c. Case 3 picks c so that 6·d equals the given third
        // derivative.
        switch (margCond)
        {
            case 0:
                if (n == 2)
                {
                    c[0] = c[2] = c[1];
                }
                else
                {
                    c[0] = c[1] + h[0] * (c[1] - c[2]) / h[1];
                    c[n] = c[n - 1] + h[n - 1] * (c[n - 1] - c[nm2]) / h[nm2];
                }
                break;
            case 1:
                c[0] = 1.5 * ((y[1] - y[0]) / h[0] - marg0);
                c[0] = (c[0] - c[1] * h[0] * 0.5) / h[0];
                c[n] = -1.5 * ((y[n] - y[n - 1]) / h[n - 1] - margN);
                c[n] = (c[n] - c[n - 1] * h[n - 1] * 0.5) / h[n - 1];
                break;
            case 2:
                c[0] = marg0 * 0.5;
                c[n] = margN * 0.5;
                break;
            case 3:
                c[0] = c[1] - marg0 * h[0] * 0.5;
                c[n] = c[n - 1] + margN * h[n - 1] * 0.5;
                break;
            default:
                break;
        }
            
        // With a[i] = y[i], b[i] becomes the slope at node i and d[i] the cubic term, both taken
        // from the c values at the two ends of interval i. This overwrites the workspace contents
        // of b and d.
        for (i = 0; i <= n - 1; i++)
        {
            b[i] = (y[i + 1] - y[i]) / h[i] - h[i] * (c[i + 1] + 2 *
                c[i]) / 3.0;
            d[i] = (c[i + 1] - c[i]) / (3 * h[i]);
        }

        return 0;
    }
        
    /// <summary>
    /// Calculates the value af the spline at the specified point.
    /// </summary>
    public static double Spval(int n, double x0, double[] a,
                   double[] b, double[] c, double[] d, double[] x)
    {
        // Here n is the last node index, one less than the node count passed to Spline. The search
        // narrows i and j until j = i + 1. A point left of x[0] uses interval 0, and a point right
        // of x[n] uses interval n − 1. Example: x = {0, 1, 2, 3}, n = 3, x0 = 2.5 moves i to 1 and
        // then to 2, giving t = 0.5.
        int i = 0;
        int j = n;
        var k = (i + j) >> 1;
        while (k != i)
        {
            if (x0 < x[k])
            {
                j = k;
            }
            else
            {
                i = k;
            }
            k = (i + j) >> 1;
        }
        x0 -= x[i]; /* Replaces the division(x0-x[i])/(x[i+1]-x[i]) */
        // Horner form of a[i] + b[i]·t + c[i]·t² + d[i]·t³.
        return ((d[i] * x0 + c[i]) * x0 + b[i]) * x0 + a[i];
    }
        
    /// <summary>
    ///  Solution of a tridiagonal ssytem
    /// </summary>
    private static int Trdiag(int n, double[] lower, double[] diag,
                  double[] upper, double[] b, int rep)
    {
        // A system with fewer than two rows is rejected with code 1.
        if (n < 2)
        {
            return 1;
        }
            
        int i;
        // When rep is 0, the matrix is factored in place without pivoting: lower becomes the
        // multipliers and diag the pivots. Any other rep skips this step and reuses factors left
        // in the same arrays by an earlier call.
        if (rep == 0)
        {
            for (i = 1; i < n; i++)
            {
                if (Math.Abs(diag[i - 1]) < Eps)
                {
                    return 2;
                }
                lower[i] /= diag[i - 1];
                diag[i] -= lower[i] * upper[i - 1];
            }
        }

        // Only the last pivot is checked here; the factoring loop has already checked the others.
        if (Math.Abs(diag[n - 1]) < Eps)
        {
            return 2;
        }

        // Forward substitution with the unit lower factor, then back substitution, leaving the
        // solution in b. lower[0] is never read.
        for (i = 1; i < n; i++)
        {
            b[i] -= lower[i] * b[i - 1];
        }

        b[n - 1] /= diag[n - 1];
        for (i = n - 2; i >= 0; i--)
        {
            b[i] = (b[i] - upper[i] * b[i + 1]) / diag[i];
        }
        return 0;
    }
}

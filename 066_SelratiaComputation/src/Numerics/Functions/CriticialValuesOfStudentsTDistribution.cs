/*
 * Finds the t quantile by bracketing and bisection on the upper tail probability, which UpperTail
 * gets from the regularized incomplete beta function. That function in turn uses a Lentz-style
 * continued fraction and a Lanczos log-gamma. Everything is static and keeps no state between
 * calls.
 */
using System;

namespace Selratia.Computation.Numerics.Functions;

/// <summary>
/// Critical values of Student's t distribution: the t for which the upper tail probability
/// P(T &gt; t) with the given degrees of freedom equals alpha.
/// </summary>
public static class CriticialValuesOfStudentsTDistribution
{
    public static double CriticalValue(double alpha, int degreesOfFreedom)
    {
        if (degreesOfFreedom < 1)
        {
            throw new ArgumentOutOfRangeException(nameof(degreesOfFreedom));
        }

        // Alpha must lie strictly between 0 and 1; alpha = 0.5 gives t = 0.
        if (alpha <= 0.0 || alpha >= 1.0)
        {
            throw new ArgumentOutOfRangeException(nameof(alpha));
        }

        // The tail probability falls monotonically with t, so the quantile is found by bisection.
        double lower = -1.0;
        // Each bound doubles until it brackets alpha. For df = 1 and alpha = 0.01, the upper tail
        // at t = 1, 2, 4, 8 and 16 is still above 0.01 and at 32 it is about 0.0099. The bracket
        // is therefore [-1, 32] around the result 31.82.
        double upper = 1.0;
        while (UpperTail(lower, degreesOfFreedom) < alpha) lower *= 2.0;
        while (UpperTail(upper, degreesOfFreedom) > alpha) upper *= 2.0;

        // Stops after 200 halvings, or once the interval is narrower than 1e-12 relative to the
        // upper bound.
        for (int i = 0; i < 200 && upper - lower > 1e-12 * Math.Max(1.0, Math.Abs(upper)); i++)
        {
            double mid = 0.5 * (lower + upper);
            if (UpperTail(mid, degreesOfFreedom) > alpha)
                lower = mid;
            else
                upper = mid;
        }

        return 0.5 * (lower + upper);
    }

    /// <summary>
    /// P(T &gt; t) = I_x(df/2, 1/2) / 2 with x = df / (df + t²) for t &gt;= 0.
    /// </summary>
    private static double UpperTail(double t, int df)
    {
        // t = 0 gives x = 1, a beta value of 1 and a tail of 0.5; negative t uses the symmetry of
        // the distribution.
        double x = df / (df + t * t);
        double half = 0.5 * RegularizedIncompleteBeta(x, df / 2.0, 0.5);
        return t >= 0 ? half : 1.0 - half;
    }

    private static double RegularizedIncompleteBeta(double x, double a, double b)
    {
        if (x <= 0.0) return 0.0;
        if (x >= 1.0) return 1.0;

        double front = Math.Exp(LogGamma(a + b) - LogGamma(a) - LogGamma(b) + a * Math.Log(x) + b * Math.Log(1.0 - x));
        // Below this point the continued fraction converges quickly. Above it the symmetry I_x(a,
        // b) = 1 - I_(1-x)(b, a) is used instead.
        if (x < (a + 1.0) / (a + b + 2.0))
            return front * BetaContinuedFraction(x, a, b) / a;
        return 1.0 - front * BetaContinuedFraction(1.0 - x, b, a) / b;
    }

    private static double BetaContinuedFraction(double x, double a, double b)
    {
        // tiny replaces any zero denominator so the reciprocals stay finite. Each pass adds the
        // even term and then the odd one. The loop ends when a factor is within 1e-15 of 1, or
        // after 300 passes.
        const double tiny = 1e-300;
        double qab = a + b, qap = a + 1.0, qam = a - 1.0;
        double c = 1.0;
        double d = 1.0 - qab * x / qap;
        if (Math.Abs(d) < tiny) d = tiny;
        d = 1.0 / d;
        double h = d;
        for (int m = 1; m <= 300; m++)
        {
            int m2 = 2 * m;
            double aa = m * (b - m) * x / ((qam + m2) * (a + m2));
            d = 1.0 + aa * d;
            if (Math.Abs(d) < tiny) d = tiny;
            c = 1.0 + aa / c;
            if (Math.Abs(c) < tiny) c = tiny;
            d = 1.0 / d;
            h *= d * c;
            aa = -(a + m) * (qab + m) * x / ((a + m2) * (qap + m2));
            d = 1.0 + aa * d;
            if (Math.Abs(d) < tiny) d = tiny;
            c = 1.0 + aa / c;
            if (Math.Abs(c) < tiny) c = tiny;
            d = 1.0 / d;
            double del = d * c;
            h *= del;
            if (Math.Abs(del - 1.0) < 1e-15) break;
        }

        return h;
    }

    private static double LogGamma(double x)
    {
        // Lanczos approximation (g = 7, n = 9).
        double[] coefficients =
        {
            0.99999999999980993, 676.5203681218851, -1259.1392167224028, 771.32342877765313,
            -176.61502916214059, 12.507343278686905, -0.13857109526572012, 9.9843695780195716e-6,
            1.5056327351493116e-7
        };
        // The reflection branch is for x < 0.5. From this class a and b are at least 0.5 and a + b
        // at least 1, so it is not reached.
        if (x < 0.5)
            return Math.Log(Math.PI / Math.Sin(Math.PI * x)) - LogGamma(1.0 - x);
        x -= 1.0;
        double sum = coefficients[0];
        for (int i = 1; i < 9; i++) sum += coefficients[i] / (x + i);
        double t = x + 7.5;
        return 0.5 * Math.Log(2.0 * Math.PI) + (x + 0.5) * Math.Log(t) - t + Math.Log(sum);
    }
}

/*
 * Computes c(1 − b·∛c) while |b·∛c| stays below the threshold g and a separate formula beyond it,
 * and gives the partial derivatives with respect to c and b for the same split.
 */
using System;

namespace Selratia.Compute.Services.Numerics;

public static class Fcb
{
    const double OneThird = 1.0 / 3.0;

    public static double fcb(double c, double b, double g)
    {
        double a = b * Math.Pow(c, OneThird);

        if (Math.Abs(a) < g)
            return c * (1 - a);

        double d = g * OneThird;

        if (b < 0)
            d = -d;

        double f = 0;
        // f stays zero when b is nearly zero, so the outer-branch term h drops out instead of
        // dividing by a tiny b.
        if (!(Math.Abs(b) < 1e-9))
            f = g / b;

        if (b < 0)
            f = -f;

        double h = d * f * f * f;

        double e = 1 - 4 * d;

        return c * e + h;
    }

    public static double DerFcbDerC(double c, double b, double g)
    {
        double a = b * Math.Pow(c, OneThird);

        if (Math.Abs(a) > g)
        {
            if (a > 0)
                a = g;
            else
                a = -g;
        }

        return 1 - (4.0 / 3.0) * a;
    }

    public static double DerFcbDerB(double c, double b, double g)
    {
        if (Math.Abs(b * Math.Pow(c, OneThird)) < g)
            return -c * Math.Pow(c, OneThird);
        else
            return -(g / b) * (g / b) * (g / b) * (g / b);
    }
}

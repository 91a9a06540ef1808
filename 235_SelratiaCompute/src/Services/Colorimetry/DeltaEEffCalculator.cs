/*
 * Computes a blended colour difference between a standard and a sample at a given angle. It builds
 * one score from L, a and b and another from L, C and H. A logistic weight on the geometric-mean
 * lightness and chroma mixes the two scores. A convenience overload supplies the g tolerances for
 * the paintOut case.
 */
namespace Selratia.Compute.Services.Colorimetry;

using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using System;

public class DeltaEEffCalculator : IDeltaEEffCalculator
{
    /// <summary>
    /// Returns null when the angle is 0, because every factor below divides by the angle.
    /// </summary>
    public static double? Calculate(IHasLabCh standard, IHasLabCh sample,
        double angle,
        double gL, double ga, double gb, double gC, double gH)
    {
        double? deltaEeff = null;

        if (!angle.Equals(0.0))
        {
            // m and n are the geometric means of the two lightness values and the two chroma
            // values. They set the angle-dependent divisors and the blending weight.
            double m = Math.Sqrt(standard.L * sample.L);
            double n = Math.Sqrt(standard.C * sample.C);

            double factorC = 0.15 * Math.Sqrt(m) + 31.5 / angle;
            // The hue and lightness divisors are floored at 0.7. The chroma-named factor has no
            // floor.
            double factorH = Math.Max(0.7, 0.48 * Math.Sqrt(n) - 0.35 * Math.Sqrt(m) + 42.0 / angle);
            double factorL = Math.Max(0.7, 0.14 * Math.Sqrt(n) - 0.2 * Math.Sqrt(m) + 21.0 / angle + 0.7);


            double weightedDeltaL = sample.L - standard.L;
            double weightedDeltaa = sample.a - standard.a;
            double weightedDeltab = sample.b - standard.b;
            double weightedDeltaC = sample.C - standard.C;
            double deltaEab;

            deltaEab = Math.Sqrt(weightedDeltaL *
                                 weightedDeltaL +
                                 weightedDeltaa *
                                 weightedDeltaa +
                                 weightedDeltab *
                                 weightedDeltab);

            // ΔH comes from ΔE² − ΔL² − ΔC², clamped at 0 so that rounding cannot produce NaN.
            double weightedDeltaH =
                Math.Sqrt(Math.Max(0, deltaEab * deltaEab - weightedDeltaL * weightedDeltaL -
                          weightedDeltaC * weightedDeltaC));

            // This score uses the ΔL, Δa and Δb components, with fixed 0.7 divisors for a and b.
            double deltaEeffPaintOnPaint = 0.0;
            deltaEeffPaintOnPaint += Math.Pow(weightedDeltaL / (gL * factorC), 2.0);
            deltaEeffPaintOnPaint += Math.Pow(weightedDeltaa / (ga * 0.7), 2.0);
            deltaEeffPaintOnPaint += Math.Pow(weightedDeltab / (gb * 0.7), 2.0);
            deltaEeffPaintOnPaint = Math.Sqrt(deltaEeffPaintOnPaint);

            // This score uses the ΔL, ΔC and ΔH components, with the factor-based divisors.
            double deltaEeffPaintOnMetal = 0.0;
            deltaEeffPaintOnMetal += Math.Pow(weightedDeltaL / (gL * factorC), 2.0);
            deltaEeffPaintOnMetal += Math.Pow(weightedDeltaC / (gC * factorH), 2.0);
            deltaEeffPaintOnMetal += Math.Pow(weightedDeltaH / (gH * factorL), 2.0);
            deltaEeffPaintOnMetal = Math.Sqrt(deltaEeffPaintOnMetal);

            // The threshold moves from about 10 for m well below 27, to 14 at m = 27, to about 18
            // for m well above 27.
            double metallicCoverageFactor = 10.0 + 8.0 / (1.0 + Math.Exp(27.0 - m));

            // The weight favours the first score when n is below the threshold. For example, m =
            // 27 and n = 14 give a weight of 0.5, while a larger n shifts the weight toward the
            // second score.
            double weight = 1.0 / (1.0 + Math.Exp(n - metallicCoverageFactor));

            deltaEeff = weight * deltaEeffPaintOnPaint + (1 - weight) * deltaEeffPaintOnMetal;
        }

        return deltaEeff;
    }

    /// <summary>
    /// The interface call is routed to the static overload, so both paths give identical results.
    /// </summary>
    double? IDeltaEEffCalculator.Calculate(IHasLabCh standard, IHasLabCh sample, double angle,
        double gL, double ga, double gb, double gC, double gH)
    {
        return Calculate(standard, sample, angle, gL, ga, gb, gC, gH);
    }

    public double? Calculate(IHasLabCh standard, IHasLabCh sample, double angle, bool paintOut)
    {
        double gL = 1.0;
        double ga = 1.0;
        double gb = 1.0;
        double gC = 1.0;
        double gH = 1.0;

        // With paintOut, the divisors widen by the listed g values. Without it, every g stays at
        // 1.
        if (paintOut)
        {
            gL = 2.0;
            ga = 1.2;
            gb = 1.2;
            gC = 1.8;
            gH = 1.2;
        }

        return Calculate(standard, sample, angle, gL, ga, gb, gC, gH);
    }
}

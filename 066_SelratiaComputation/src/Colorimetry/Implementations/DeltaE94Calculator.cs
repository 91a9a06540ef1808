/*
 * Computes a CIE94-style weighted color difference between a standard and a sample from their L,
 * a, b and C values. It returns the total together with the unweighted component differences and
 * the weights used.
 */
using System;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

public class DeltaE94Calculator : IDeltaE94Calculator
{
    public static IDeltaE94Result CalcE94(IColorCoordLabCh standard, IColorCoordLabCh sample, double kL, double kC, double kH)
    {
        double deltaL = sample.L - standard.L;
        double deltaC = sample.C - standard.C;
        // The hue difference comes from Δa² + Δb² − ΔC². The absolute value keeps the root real
        // when rounding makes that sum slightly negative, so ΔH is never negative and carries no
        // sign.
        double deltaH = Math.Sqrt(Math.Abs((sample.a - standard.a) * (sample.a - standard.a)
                                + (sample.b - standard.b) * (sample.b - standard.b) -
                                (sample.C - standard.C) * (sample.C - standard.C)));
        double sL, sC, sH;
        sL = 1;
        // The chroma and hue weights scale with the standard's chroma only; for example, C 40
        // gives sC 2.8 and sH 1.6.
        sC = 1 + 0.045 * standard.C;
        sH = 1 + 0.015 * standard.C;

        // The weights are passed in the result constructor's order kL, kH, kC, which differs from
        // this method's parameter order kL, kC, kH.
        return new DeltaE94Result(Math.Sqrt(
            Math.Pow((deltaL / (kL * sL)), 2) +
            Math.Pow((deltaC / (kC * sC)), 2) +
            Math.Pow((deltaH / (kH * sH)), 2)), deltaL, deltaC, deltaH, kL, kH, kC);
    }

    IDeltaE94Result IDeltaE94Calculator.CalcE94(IColorCoordLabCh standard, IColorCoordLabCh sample, double kL,
        double kC, double kH)
    {
        return CalcE94(standard, sample, kL, kC, kH);
    }
}

internal class DeltaE94Result : IDeltaE94Result
{
    public double DeltaE94 { get; }
    public double DeltaL94 { get; }
    public double DeltaC94 { get; }
    public double DeltaH94 { get; }
    public double Kl { get; }
    public double Kh { get; }
    public double Kc { get; }

    public DeltaE94Result(double deltaE94, double deltaL94, double deltaC94, double deltaH94, double kl, double kh, double kc)
    {
        DeltaE94 = deltaE94;
        DeltaL94 = deltaL94;
        DeltaC94 = deltaC94;
        DeltaH94 = deltaH94;
        Kl = kl;
        Kh = kh;
        Kc = kc;
    }
}

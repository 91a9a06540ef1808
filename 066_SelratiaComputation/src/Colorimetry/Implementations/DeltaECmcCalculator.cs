/*
 * Computes the CMC(l:c) color difference between a standard and a sample and returns the total
 * with its three weighted components. All weighting functions depend only on the standard's L, C
 * and hue angle.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

public class DeltaECmcCalculator : IDeltaECmcCalculator
{
    public static ICmcResult CalcCmc(IColorCoordLabCh standard, IColorCoordLabCh sample, double l, double c)
    {
        double deltaL = sample.L - standard.L;
        double deltaC = sample.C - standard.C;
        // The sign of ΔH follows the cross product of the two a/b vectors. Abscissa equals half
        // the squared hue difference, so ΔH = ±sqrt(2 × abscissa).
        double direction = standard.a * sample.b > sample.a * standard.b ? 1 : -1;
        double abscissa = sample.C * standard.C - sample.a * standard.a - sample.b * standard.b;
        double deltaH;
        // A near-zero abscissa is set to zero so that rounding cannot send a tiny negative value
        // into the root.
        if (Math.Abs(abscissa) < 1.0E-08)
        {
            deltaH = 0.0;
        }
        else
        {
            deltaH = direction * Math.Sqrt(2.0 * abscissa);
        }

        // delta_e_calc.F
        double pow2 = Math.Pow(standard.C, 4);
        double f = Math.Sqrt(pow2 / (pow2 + 1900.0));

        double t;
        // Hue angles from 164 through 345 inclusive use the first cosine term and all others use
        // the second. The angle h is in degrees and is converted with Constants.DEG2RAD.
        if (standard.h >= 164 && standard.h <= 345)
        {
            t = 0.56 + Math.Abs(0.2 * Math.Cos((168 + standard.h) * Constants.DEG2RAD));
        }
        else
        {
            t = 0.36 + Math.Abs(0.4 * Math.Cos((35 + standard.h) * Constants.DEG2RAD));
        }

        double sl;
        // Example: L 50 gives 2.04875 / 1.8825 ≈ 1.088. Below L 16 a fixed 0.511 is used.
        if (standard.L >= 16.0)
        {
            sl = 0.040975 * standard.L / (1 + 0.01765 * standard.L);
        }
        else
        {
            sl = 0.511;
        }

        // Example: a standard C of 30 gives 1.914 / 1.393 + 0.638 ≈ 2.012.
        double sc = 0.0638 * standard.C / (1 + 0.0131 * standard.C) + 0.638;
        double sh = sc * (f * t + 1 - f);

        double deltaLCalc = deltaL / l / sl;
        double deltaCCalc = deltaC / c / sc;
        double deltaHCalc = deltaH / sh;

        // The total recomputes the same three component expressions calculated just above and
        // combines them as a root of summed squares.
        return new CmcResult(Math.Sqrt(Math.Pow(deltaL / l / sl, 2) + Math.Pow(deltaC / c / sc, 2) + Math.Pow(deltaH / sh, 2)),
            deltaLCalc, deltaCCalc, deltaHCalc, l, c);
    }

    ICmcResult IDeltaECmcCalculator.CalcCmc(IColorCoordLabCh standard, IColorCoordLabCh sample, double l, double c)
    {
        return CalcCmc(standard, sample, l, c);
    }
}

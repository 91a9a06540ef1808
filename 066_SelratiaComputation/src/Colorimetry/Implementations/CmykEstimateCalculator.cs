using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <summary>
/// Estimates Lab from CMYK tone values (percent, 0..100) and back with a plain Neugebauer model:
/// Demichel weights of the eight CMY solids and overprints, mixed linearly in XYZ (no Yule-Nielsen
/// n), and black overprinted as a multiplication by its XYZ ratio to the paper. The dot areas are
/// the tone values plus the nominal tone value increase of printing condition PC1 (periodic
/// screening). No paper-dependent b2a table, black point compensation or rendering intent.
/// </summary>
public class CmykEstimateCalculator : ICmykEstimateCalculator
{
    // The tree names the ISO 12647-2 printing conditions but holds no colorimetric aims; these are
    // the approximate ISO 12647-2:2013 PC1 (premium coated, PS1) aims, D50/2°, M1 measurement.
    internal static readonly double[] PaperLab = { 95, 1, -4 };
    internal static readonly double[] CyanLab = { 56, -36, -51 };
    internal static readonly double[] MagentaLab = { 48, 75, -4 };
    internal static readonly double[] YellowLab = { 89, -4, 93 };
    internal static readonly double[] BlackLab = { 16, 0, 0 };
    private static readonly double[] RedLab = { 47, 68, 48 };
    private static readonly double[] GreenLab = { 50, -65, 27 };
    private static readonly double[] BlueLab = { 24, 22, -46 };
    private static readonly double[] CmyLab = { 23, 0, 0 };

    private static readonly TviCurve ToneValueIncrease =
        PrintingCondition.PC1.GetTviCurve(PrintingModulation.PrintingModulationEnum.Periodic);

    // D50 white point, 2° observer.
    internal static readonly IColorCoordXYZxy WhitePoint = ColorCoordinateCalculator.XYZxyFromXYZ(96.422, 100.0, 82.521);

    // Order: paper, C, M, Y, MY, CY, CM, CMY.
    private static readonly double[][] PrimariesXyz =
        new[] { PaperLab, CyanLab, MagentaLab, YellowLab, RedLab, GreenLab, BlueLab, CmyLab }.Select(LabToXyz).ToArray();

    private static readonly double[] BlackXyz = LabToXyz(BlackLab);

    public IColorCoordLabCh CMYKtoLab(double c, double m, double y, double k)
    {
        double ca = DotArea(c);
        double ma = DotArea(m);
        double ya = DotArea(y);
        double ka = DotArea(k);
        double[] demichel =
        {
            (1 - ca) * (1 - ma) * (1 - ya),
            ca * (1 - ma) * (1 - ya),
            (1 - ca) * ma * (1 - ya),
            (1 - ca) * (1 - ma) * ya,
            (1 - ca) * ma * ya,
            ca * (1 - ma) * ya,
            ca * ma * (1 - ya),
            ca * ma * ya,
        };

        double[] xyz = new double[3];
        for (int channel = 0; channel < 3; channel++)
        {
            double cmy = 0;
            for (int p = 0; p < demichel.Length; p++)
            {
                cmy += demichel[p] * PrimariesXyz[p][channel];
            }

            // Where black covers, the colour underneath is darkened by black's ratio to the paper.
            double blackRatio = BlackXyz[channel] / PrimariesXyz[0][channel];
            xyz[channel] = cmy * (1 - ka + ka * blackRatio);
        }

        return ColorCoordinateCalculator.LabChFromXYZxy(ColorCoordinateCalculator.XYZxyFromXYZ(xyz[0], xyz[1], xyz[2]), WhitePoint);
    }

    public double[] LabToCMYK(IColorCoordLabCh lab)
    {
        ArgumentNullException.ThrowIfNull(lab);
        return LabToCMYK(lab.L, lab.a, lab.b);
    }

    /// <summary>
    /// Fits C, M, Y with no black first; where that leaves the colour off (darker or duller than the
    /// inks reach without black), the least black with which C, M, Y meet the colour is searched by
    /// bisection. Returns C, M, Y, K in percent.
    /// </summary>
    public double[] LabToCMYK(double L, double a, double b)
    {
        double[] target = { L, a, b };
        double[] cmy = FitCmy(target, 0, out double residual);
        if (residual <= Tolerance)
        {
            return new[] { cmy[0], cmy[1], cmy[2], 0.0 };
        }

        double kLow = 0;
        double kHigh = 100;
        double[] best = FitCmy(target, kHigh, out double bestResidual);
        double bestK = kHigh;
        if (bestResidual <= Tolerance)
        {
            for (int i = 0; i < 30; i++)
            {
                double k = (kLow + kHigh) / 2;
                double[] fit = FitCmy(target, k, out double fitResidual);
                if (fitResidual <= Tolerance)
                {
                    kHigh = k;
                    best = fit;
                    bestK = k;
                }
                else
                {
                    kLow = k;
                }
            }
        }
        else if (residual < bestResidual)
        {
            // Out of gamut even with full black: the nearer of the two fits is kept.
            best = cmy;
            bestK = 0;
        }

        return new[] { best[0], best[1], best[2], bestK };
    }

    // Colour difference (CIE 1976) accepted as a match.
    private const double Tolerance = 0.01;

    /// <summary>
    /// Damped Gauss-Newton on C, M, Y (0..100) for a fixed black, with a numerical Jacobian.
    /// </summary>
    private double[] FitCmy(double[] target, double k, out double residual)
    {
        double[] cmy = { 50, 50, 50 };
        double[] diff = Difference(cmy, k, target);
        residual = Norm(diff);
        for (int iteration = 0; iteration < 100 && residual > Tolerance / 10; iteration++)
        {
            double[][] jacobian = { new double[3], new double[3], new double[3] };
            for (int p = 0; p < 3; p++)
            {
                double[] shifted = (double[])cmy.Clone();
                double h = shifted[p] > 99.9 ? -0.01 : 0.01;
                shifted[p] += h;
                double[] diffShifted = Difference(shifted, k, target);
                for (int c = 0; c < 3; c++)
                {
                    jacobian[c][p] = (diffShifted[c] - diff[c]) / h;
                }
            }

            double[] step = Solve3(jacobian, diff);
            if (step == null)
            {
                break;
            }

            // Halves the step until it lowers the difference; stops when no step does.
            bool improved = false;
            for (double damping = 1; damping > 1e-4; damping /= 2)
            {
                double[] next = new double[3];
                for (int p = 0; p < 3; p++)
                {
                    next[p] = Math.Min(100, Math.Max(0, cmy[p] - damping * step[p]));
                }

                double[] nextDiff = Difference(next, k, target);
                double nextResidual = Norm(nextDiff);
                if (nextResidual < residual)
                {
                    cmy = next;
                    diff = nextDiff;
                    residual = nextResidual;
                    improved = true;
                    break;
                }
            }

            if (!improved)
            {
                break;
            }
        }

        return cmy;
    }

    private double[] Difference(double[] cmy, double k, double[] target)
    {
        IColorCoordLabCh lab = CMYKtoLab(cmy[0], cmy[1], cmy[2], k);
        return new[] { lab.L - target[0], lab.a - target[1], lab.b - target[2] };
    }

    private static double Norm(double[] v) => Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);

    /// <summary>
    /// Solves the 3x3 system by Cramer's rule; null when it is singular.
    /// </summary>
    private static double[] Solve3(double[][] m, double[] r)
    {
        double det = Det3(m[0][0], m[0][1], m[0][2], m[1][0], m[1][1], m[1][2], m[2][0], m[2][1], m[2][2]);
        if (Math.Abs(det) < 1e-12)
        {
            return null;
        }

        return new[]
        {
            Det3(r[0], m[0][1], m[0][2], r[1], m[1][1], m[1][2], r[2], m[2][1], m[2][2]) / det,
            Det3(m[0][0], r[0], m[0][2], m[1][0], r[1], m[1][2], m[2][0], r[2], m[2][2]) / det,
            Det3(m[0][0], m[0][1], r[0], m[1][0], m[1][1], r[1], m[2][0], m[2][1], r[2]) / det,
        };
    }

    private static double Det3(double a, double b, double c, double d, double e, double f, double g, double h, double i)
        => a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);

    private static double DotArea(double toneValuePercent)
    {
        double tone = Math.Min(Math.Max(toneValuePercent, 0.0), 100.0);
        return (tone + ToneValueIncrease.GetTviValue(tone)) / 100.0;
    }

    private static double[] LabToXyz(double[] lab)
    {
        IColorCoordXYZxy xyz = ColorCoordinateCalculator.XYZxyFromLabCh(ColorCoordinateCalculator.LabChFromLab(lab[0], lab[1], lab[2]), WhitePoint);
        return new[] { xyz.X, xyz.Y, xyz.Z };
    }
}

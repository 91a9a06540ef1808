/*
 * Computes the CMC(l:c) colour difference of a sample from a target. It finds a signed hue
 * difference from the a, b and C values. It then divides ΔL, ΔC and ΔH by weights built only from
 * the target's L, C and hue angle, so the result depends on which colour is the target.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public class DeltaECmcCalculator : IDeltaECmcCalculator
{
    private const double DegreeToRadiants = Math.PI / 180;

    public DeltaECmcResultDto Calculate(IHasLabCh target, IHasLabCh sample,
        double l = 1.0, double c = 1.0)
    {
        double deltaL = sample.L - target.L;
        double deltaC = sample.C - target.C;
        int direction;

        // A positive direction means target.a·sample.b exceeds sample.a·target.b.
        if (target.a * sample.b > sample.a * target.b)
        {
            direction = 1;
        }
        else
        {
            direction = -1;
        }

        // Because C² = a² + b², the value 2·(C1C2 − a1a2 − b1b2) equals ΔH². The tolerance check
        // below treats near-zero values as exactly zero.
        double deltaArg = sample.C * target.C - sample.a * target.a - sample.b * target.b;
        double deltaH = 0;

        if (Math.Abs(deltaArg) < 0.00000001)
        {
            deltaH = 0;
        }
        else
        {
            deltaH = direction * Math.Sqrt(2 * deltaArg);
        }

        double c_4 = Math.Pow(target.C, 4);
        double f = Math.Pow(c_4 / (c_4 + 1900), 0.5);
        double t;

        // Target hues from 164° to 345° inclusive use the first form of T. All other hues use the
        // second form.
        if (164 <= target.h && target.h <= 345)
        {
            t = 0.56 + Math.Abs(0.2 * Math.Cos((168 + target.h) * DegreeToRadiants));
        }
        else
        {
            t = 0.36 + Math.Abs(0.4 * Math.Cos((35 + target.h) * DegreeToRadiants));
        }

        // Targets darker than L = 16 get a fixed lightness weight of 0.511.
        double sL = target.L >= 16 ? 0.040975 * target.L / (1 + (0.01765 * target.L)) : 0.511;
        double sC = 0.0638 * target.C / (1 + 0.0131 * target.C) + 0.638;
        double sh = sC * (f * t + 1 - f);

        double dE = Math.Sqrt(Math.Pow(deltaL / (l * sL), 2) + Math.Pow(deltaC / (c * sC), 2) +
                              Math.Pow(deltaH / sh, 2));

        // The result stores the weighted components, with hue divided by sh alone. The l and c
        // parameters weight only lightness and chroma.
        var result = new DeltaECmcResultDto(dE, deltaL / (l * sL), deltaC / (c * sC), deltaH / sh, l, c);
        return result;
    }
}

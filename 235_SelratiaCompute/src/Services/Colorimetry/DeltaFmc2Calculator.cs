/*
 * Computes a colour difference from two XYZ triples. Both public overloads route into one
 * calculation. Each colour's XYZ is mapped linearly to three coordinates, u, v and w. The
 * differences are split into a chroma part along the mean (u, v) direction, a hue part across that
 * direction and a w part. Each part is scaled by factors that depend on the mean Y, and the result
 * is the root of their sum.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public class DeltaFmc2Calculator : IDeltaFmc2Calculator
{
    public double Calculate(CieCoordinatesDto target, CieCoordinatesDto sample)
    {
        return CalculateInternal(target, sample);
    }

    public double Calculate(IHasXYZxy target, IHasXYZxy sample)
    {
        return CalculateInternal(target, sample);
    }

    private double CalculateInternal(IHasXYZxy target, IHasXYZxy sample)
    {
        // Only he[1], the mean Y, enters the formulas below.
        double[] he =
        [
            (sample.X + target.X) / 2,
            (sample.Y + target.Y) / 2,
            (sample.Z + target.Z) / 2
        ];

        double dsu = 0.724 * sample.X + 0.382 * sample.Y - 0.098 * sample.Z;
        double dbu = 0.724 * target.X + 0.382 * target.Y - 0.098 * target.Z;
        double du = (dsu + dbu) / 2;
        double cu = dsu - dbu;

        double dsv = -0.48 * sample.X + 1.37 * sample.Y + 0.1276 * sample.Z;
        double dbv = -0.48 * target.X + 1.37 * target.Y + 0.1276 * target.Z;
        double dv = (dsv + dbv) / 2;
        double cv = dsv - dbv;

        double dsw = 0.686 * sample.Z;
        double dbw = 0.686 * target.Z;
        double dw = (dsw + dbw) / 2;
        double cw = dsw - dbw;


        // fl and fc are quartic polynomials in the mean Y, applied as squared scale factors.
        double fl = 0.55669 + 0.049434 * he[1] - 0.00082575 * he[1] * he[1] + 0.0000079172 * he[1] * he[1] * he[1] -
                    0.000000030087 * he[1] * he[1] * he[1] * he[1];
        double fc = 0.17548 + 0.027556 * he[1] - 0.00057262 * he[1] * he[1] + 0.0000063893 * he[1] * he[1] * he[1] -
                    0.000000026731 * he[1] * he[1] * he[1] * he[1];

        // d is the squared length of the mean (u, v) vector. When both averaged coordinates are 0,
        // the divisions below give a non-finite result.
        double d = du * du + dv * dv;
        double pf = 0.0000173056 * d / (1 + 2.73 * du * du * dv * dv / (du * du * du * du + dv * dv * dv * dv));

        double te = 0.00030976 * (dw * dw + 0.20151121 * he[1] * he[1]);

        // The dot product (du·cu + dv·cv) gives the part of the difference along the mean
        // chromatic direction. The cross term in deltah gives the part perpendicular to it.
        double deltac = 0.0778410000 * fc * fc * (du * cu + dv * cv) * (du * cu + dv * cv) / (d * pf);
        double deltah = fl * fl * (dv * cu - du * cv) * (dv * cu - du * cv) / (d * pf);

        // The w difference is taken relative to the share implied by the chromatic projection,
        // then divided by te.
        double deltat = fl * fl * (dw * (du * cu + dv * cv) / d - cw) * (dw * (du * cu + dv * cv) / d - cw) / te;

        double fmc2 = Math.Sqrt(deltac + deltah + deltat);
        return fmc2;
    }
}

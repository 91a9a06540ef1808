/*
 * Computes an FMC2-type color difference directly from the XYZ values of a standard and a sample.
 * Each color is mapped linearly to three components, and the pair's means and differences of these
 * feed three squared terms. One term measures change along the direction of the mean first two
 * components, one measures change across it, and one covers the third component. The
 * lightness-dependent factors are quartic polynomials in the mean Y.
 */
using System;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

public class DeltaEFMC2Calculator : IDeltaEFmc2Calculator
{
    public static double CalcFmc2(IColorCoordXYZxy standard, IColorCoordXYZxy sample)
    {
        var kolls = new double[3];

        //mittlere kolls der väva
        kolls[0] = (sample.X + standard.X) / 2;
        kolls[1] = (sample.Y + standard.Y) / 2;
        kolls[2] = (sample.Z + standard.Z) / 2;

        // Variation in Chroma
        var red_s = 0.724 * sample.X + 0.382 * sample.Y - 0.098 * sample.Z;
        // Each component is kept as a sample value, a standard value, their mean and their
        // difference; the means set the scale and the differences carry the size of the change.
        var red_std = 0.724 * standard.X + 0.382 * standard.Y - 0.098 * standard.Z;

        var redres = (red_s + red_std) / 2;
        var reddelta = red_s - red_std;

        var yel_s = -0.48 * sample.X + 1.37 * sample.Y + 0.127600 * sample.Z;
        var yel_std = -0.48 * standard.X + 1.37 * standard.Y + 0.127600 * standard.Z;

        var yelres = (yel_s + yel_std) / 2;
        var yeldelta = yel_s - yel_std;

        var blue_s = 0.686 * sample.Z;
        var blue_std = 0.686 * standard.Z;

        var blue_res = (blue_s + blue_std) / 2;
        var blue_delta = blue_s - blue_std;


        var fl = 0.556690 + 0.049434 * kolls[1] - 0.00082575 * kolls[1] * kolls[1]
                          + 0.0000079172 * kolls[1] * kolls[1] * kolls[1] - 0.000000030087 * kolls[1] * kolls[1] * kolls[1] * kolls[1];
        var fc = 0.175480 + 0.027556 * kolls[1] - 0.00057262 * kolls[1] * kolls[1]
                          + 0.0000063893 * kolls[1] * kolls[1] * kolls[1] - 0.000000026731 * kolls[1] * kolls[1] * kolls[1] * kolls[1];
        // u1 is the squared length of the mean first two components. When both are zero, the ratio
        // inside A becomes zero over zero and the final result is NaN.
        var u1 = redres * redres + yelres * yelres;
        var A = 1.7305599999999996E-05 * u1 / (1 + 2.73 * redres * redres * yelres * yelres / (redres * redres * redres * redres + yelres * yelres * yelres * yelres));

        var B = 0.00030976 * (blue_res * blue_res + 0.20151121000000002 * kolls[1] * kolls[1]);

        // Projects the difference (reddelta, yeldelta) onto the mean (redres, yelres) direction
        // and squares the projection.
        var fc_fmc2 =
            (0.07784100000000002 * fc * fc
             * (redres * reddelta + yelres * yeldelta)
             * (redres * reddelta + yelres * yeldelta) / (u1 * A));

        // Uses the perpendicular product yelres·reddelta − redres·yeldelta, which is the part of
        // the change across that direction.
        var fl_fmc = (fl * fl * (yelres * reddelta - redres * yeldelta)
                      * (yelres * reddelta - redres * yeldelta)) / (u1 * A);

        // Compares the third component's difference with the share predicted from the projection
        // above, scaled by blue_res / u1, and divides the squared gap by B.
        var fh_fmc2 =
            (fl * fl *
             (blue_res * (redres * reddelta + yelres * yeldelta) / u1 - blue_delta)
             * ((blue_res * (redres * reddelta + yelres * yeldelta) / u1 - blue_delta))) / B;

        // When the means are nonzero, A and B are positive and each term is a square over them, so
        // the root stays real.
        return Math.Sqrt(fc_fmc2 + fl_fmc + fh_fmc2);
    }

    double IDeltaEFmc2Calculator.CalcFmc2(IColorCoordXYZxy standard, IColorCoordXYZxy sample)
    {
        return CalcFmc2(standard, sample);
    }
}

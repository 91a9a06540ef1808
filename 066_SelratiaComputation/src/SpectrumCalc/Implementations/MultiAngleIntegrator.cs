/*
 * Turns reflectance readings taken at a few angles into one angle-averaged value per spectral
 * point, with three variants that differ in measured angles, point counts and extrapolation
 * constants. For each spectral index, Rfkt (a Fresnel-style reflectance for the tabulated index)
 * gives the 90° end slope and a floor taken from the 75° reading. The 0° value is extrapolated
 * from the two lowest angles, and the 90° value is fixed at zero. CubicSpline.Spline fits these
 * knots, and Spval samples the curve every 5° from 5° to 85°. The cos·sin-weighted mean of those
 * samples is stored.
 */
using Selratia.Computation.Numerics.Spline;
using Selratia.Framework;

namespace Selratia.Computation.SpectrumCalc.Implementations;

/// <summary>
/// The multi angle integrator.
/// </summary>
public class MultiAngleIntegrator
{
    /// <summary>
    /// The br.
    /// </summary>
    private static readonly double[] Br = {
                                        1.512, 1.507, 1.503, 1.501, 1.499, 1.4975, 1.496, 1.4945, 1.493,
                                        1.49200000, 1.49100000, 1.49000000, 1.48900000, 1.48800000, 1.48700000, 1.48650000,
                                        1.48600000, 1.48550000, 1.48500000, 1.48450000, 1.48400000, 1.48300000, 1.48200000,
                                        1.48200000, 1.48200000, 1.48150000, 1.48100000, 1.48050000, 1.48000000, 1.47950000,
                                        1.47900000
                                    };

    /// <summary>
    /// The rfkt.
    /// </summary>
    /// <param name="brec">
    /// The brec.
    /// </param>
    /// <param name="cobet">
    /// The cobet.
    /// </param>
    /// <returns>
    /// The <see cref="double"/>.
    /// </returns>
    private static double Rfkt(double brec, double cobet)
    {
        // btheta is the sine matching the cosine cobet; cc scales it by brec, so cc at or above 1
        // leaves no real refracted angle.
        var btheta = cobet < 1 ? Math.Sqrt(1.0 - (cobet * cobet)) : 0.0;
        var cc = btheta * brec;

        // total reflection
        if (cc >= 1.0)
        {
            return 1.0;
        }

        // vertical incidence
        if (cobet.Equal(1.0))
        {
            // At normal incidence both polarisations agree: brec 1.5 gives (0.5/2.5)² = 0.04.
            var rs = (brec - 1.0) / (brec + 1.0);
            return rs * rs;
        }

        // parallel transmission
        var dd = Math.Sqrt(1.0 - (cc * cc));

        // oblique transmission
        var rp = ((dd * cobet) - (cc * btheta)) / ((dd * cobet) + (cc * btheta));
        var rs1 = ((cc * cobet) - (dd * btheta)) / ((cc * cobet) + (dd * btheta));
        // The result is rs1 squared times half of (1 + rp squared).
        rs1 *= 0.5 * rs1 * (1.0 + (rp * rp));
        return rs1;
    }

    /// <summary>
    /// The integrate cm 508 m 4.
    /// </summary>
    /// <param name="rMeas">
    /// The r meas.
    /// </param>
    /// <returns>
    /// The <see cref="double[]"/>.
    /// </returns>
    public static double[] IntegrateCm508M4(double[,] rMeas)
    {
        // Knot angles in degrees: index 0 is extrapolated, indices 1–4 come from measurement rows,
        // and index 5 stays zero.
        var angle = new[] { 0d, 20d, 30d, 45d, 75d, 90d };

        var rref = new double[6];
        var ypp = new double[5];
        var y = new double[6];
        var yp = new double[5];
        // Set once before the loop and never written inside it, so every spline ends at 0 at 90°.
        rref[5] = 0;
        var result = new double[31];

        // k walks the 31 spectral points, so rMeas needs 31 columns and at least 4 rows.
        for (var k = 0; k < 31; k++)
        {
            // 57.29578 turns degrees into radians; dividing by Br[k] gives the refracted sine, and
            // the square root yields the cosine Rfkt takes. At exactly 90° cc reaches 1 and Rfkt
            // returns 1, so the gap to 1 over the 0.1° step feeds the end slope.
            var cyb = Math.Sin((angle[5] - 0.1) / 57.29578) / Br[k];
            var rss = ((Rfkt(Br[k], Math.Sqrt(1.0 - (cyb * cyb))) - 1.0) / 0.1);
            for (int _k = 0; _k < 4; _k++)
            {
                // Measurement row j becomes knot j+1 (20°, 30°, 45°, 75°).
                rref[_k + 1] = rMeas[_k, k];
            }
            cyb = Math.Sin(angle[4] / 57.29578) / Br[k];
            // cyb becomes the 75° reading divided by one minus Rfkt at 75°; it serves as the
            // extrapolation floor and scales the end slope.
            cyb = rref[4] / (1.0 - Rfkt(Br[k], Math.Sqrt(1.0 - (cyb * cyb))));
            var slopm = rss * cyb;
            // If the 45° reading exceeds 1.05 times the floor and the 20° reading exceeds 1.1
            // times the 30° one, a power law through the floor is used. Otherwise the fallback is
            // linear: 0.4 at 20° and 0.3 at 30° give 0.4 + 1.5·0.1 = 0.55.
            if (rref[3] > 1.05 * cyb && rref[1] > 1.1 * rref[2])
            {
                rref[0] = Math.Pow(rref[1] - cyb, 1.8) / Math.Pow(rref[2] - cyb, 0.8) + cyb;
            }
            else
            {
                rref[0] = rref[1] + (1.5 * (rref[1] - rref[2]));
            }

            // Spline fills ypp, y and yp, and Spval reads them unchanged, so Spline must run first
            // for each k.
            CubicSpline.Spline(6, angle, rref, 0.0, slopm, 1, ypp, y, yp);
            // cyb and rss are reused as the weight sum and the weighted sum, so they must restart
            // at zero.
            cyb = 0.0;
            rss = 0.0;
            for (int m = 5; m < 90; m += 5)
            {
                // The weight is cos·sin: 0.5 at 45° and about 0.087 at 5°. The 17 samples skip 0°
                // and 90°, where the weight is zero.
                var sval = Math.Cos((double)m / 57.29578);
                sval *= Math.Sqrt(1.0 - (sval * sval));
                cyb += sval;
                var result2 = (double)CubicSpline.Spval(6, m, rref, ypp, y, yp, angle);
                rss += sval * result2;
            }

            // Dividing by the weight sum makes a constant curve average to that same constant.
            result[k] = rss / cyb;
        }

        return result;
    }

    /// <summary>
    /// The integrate cm 512 m 3.
    /// </summary>
    /// <param name="rMeas">
    /// The r meas.
    /// </param>
    /// <returns>
    /// The <see cref="double[]"/>.
    /// </returns>
    public static double[] IntegrateCm512M3(double[,] rMeas)
    {
        // Here only 25°, 45° and 75° are measured, between the extrapolated 0° and the zero at
        // 90°.
        var angle = new[] { 0d, 25d, 45d, 75d, 90d };

        var rref = new double[5];
        var ypp = new double[4];
        var y = new double[5];
        var yp = new double[4];
        rref[4] = 0;
        var result = new double[31];

        for (var k = 0; k < 31; k++)
        {
            var cyb = Math.Sin((angle[4] - 0.1) / 57.29578) / Br[k];
            var rss = (Rfkt(Br[k], Math.Sqrt(1.0 - (cyb * cyb))) - 1.0) / 0.1;
            for (int _k = 0; _k < 3; _k++)
            {
                rref[_k + 1] = rMeas[_k, k];
            }

            cyb = Math.Sin(angle[3] / 57.29578) / Br[k];
            cyb = rref[3] / (1.0 - Rfkt(Br[k], Math.Sqrt(1.0 - (cyb * cyb))));
            var slopm = rss * cyb;
            // The floor test applies to the 45° reading, with a steeper 1.2 ratio. The fallback
            // from 0.4 at 25° and 0.3 at 45° is 0.45.
            if (rref[2] > 1.05 * cyb && rref[1] > 1.2 * rref[2])
            {
                rref[0] = rref[2] + (1.3 * rref[3]) + (1.1 * (rref[1] - rref[2]) * (rref[1] - rref[2]) / (rref[2] - rref[3]));
            }
            else
            {
                rref[0] = rref[1] + (0.5 * (rref[1] - rref[2]));
            }

            CubicSpline.Spline(5, angle, rref, 0.0, slopm, 1, ypp, y, yp);
            cyb = 0.0;
            rss = 0.0;
            for (int m = 5; m < 90; m += 5)
            {
                var sval = Math.Cos(((double)m) / 57.29578);
                sval *= Math.Sqrt(1.0 - (sval * sval));
                cyb += sval;
                var result2 = (double)CubicSpline.Spval(5, m, rref, ypp, y, yp, angle);
                rss += sval * result2;
            }

            result[k] = rss / cyb;
        }

        return result;
    }

    /// <summary>
    /// The integrate optronik.
    /// </summary>
    /// <param name="rMeas">
    /// The r meas.
    /// </param>
    /// <param name="rCalc">
    /// The r calc.
    /// </param>
    public static void IntegrateOptronik(double[,] rMeas, out double[] rCalc)
    {
        // Ten knots: eight measured angles from 15° to 75°, plus the extrapolated 0° and the zero
        // at 90°.
        var angle = new[] { 0d, 15d, 20d, 25d, 30d, 35d, 45d, 60d, 75d, 90d };

        // This variant uses its own 16-entry table instead of Br, so k stops at 16 and rMeas needs
        // 16 columns and 8 rows.
        var bspr = new[]
                   {
                       1.51200,
                       1.50300,
                       1.499,
                       1.496,
                       1.493,
                       1.491,
                       1.489,
                       1.487,
                       1.486,
                       1.485,
                       1.484,
                       1.482,
                       1.482,
                       1.481,
                       1.480,
                       1.479
                   };

        var rref = new double[10];
        var ypp = new double[9];
        var y = new double[10];
        var yp = new double[9];
        rref[9] = 0;
        rCalc = new double[16];

        for (var k = 0; k < 16; k++)
        {
            var cyb = Math.Sin((angle[9] - 0.1) / 57.29578) / bspr[k];
            var rss = (Rfkt(bspr[k], Math.Sqrt(1.0 - (cyb * cyb))) - 1.0) / 0.1;
            for (int _k = 0; _k < 8; _k++)
            {
                rref[_k + 1] = rMeas[_k, k];
            }

            cyb = Math.Sin(angle[8] / 57.29578) / bspr[k];

            // rref[8] is the 75° reading, matching angle[8].
            cyb = rref[8] / (1.0 - Rfkt(bspr[k], Math.Sqrt(1.0 - (cyb * cyb))));
            var slopm = rss * cyb;
            if (rref[2] > 1.05 * cyb && rref[1] > 1.05 * rref[2])
            {
                // The exponents differ by one, as 1.8 and 0.8 do in the four-angle variant. The
                // fallback doubles the drop from 15° to 20°.
                rref[0] = Math.Pow(rref[1] - cyb, 2.285714) / Math.Pow(rref[2] - cyb, 1.285714) + cyb;
            }
            else
            {
                rref[0] = rref[1] + (2.0 * (rref[1] - rref[2]));
            }

            CubicSpline.Spline(10, angle, rref, 0.0, slopm, 1, ypp, y, yp);
            cyb = 0.0;
            rss = 0.0;
            for (int m = 5; m < 90; m += 5)
            {
                var sval = Math.Cos(((double)m) / 57.29578);
                sval *= Math.Sqrt(1.0 - (sval * sval));
                cyb += sval;
                var result = (double)CubicSpline.Spval(10, m, rref, ypp, y, yp, angle);
                rss += sval * result;
            }

            rCalc[k] = rss / cyb;
        }
    }
}

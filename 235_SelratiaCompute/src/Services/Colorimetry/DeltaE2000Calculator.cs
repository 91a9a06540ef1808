/*
 * Computes the CIEDE2000 colour difference of a sample from a target. The a* values are rescaled
 * by a chroma-dependent factor G, and hue angles and their mean are built from the rescaled
 * values. Lightness, chroma and hue differences are divided by S weights and the k parameters. A
 * rotation term then couples chroma and hue. The result carries the total and every intermediate
 * component.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public class DeltaE2000Calculator : IDeltaE2000Calculator
{
    private const double DegreeToRadiants = Math.PI / 180;

    public DeltaE2000ResultDto Calculate(IHasLabCh target, IHasLabCh sample,
        double kL = 1.0,
        double kC = 1.0,
        double kH = 1.0)
    {
        // The mean of the inputs' own C values drives G. Near-neutral pairs (small C) get G close
        // to 0.5 and so the largest a* stretch.
        double Cprime = (sample.C + target.C) / 2;

        double G = 0.5 * (1 - Math.Sqrt(Math.Pow(Cprime, 7) /
                                        (Math.Pow(Cprime, 7) + Math.Pow(25, 7))));

        //convert to a', hue prime and chroma prime

        double a1prime = sample.a * (1 + G);
        // Both colours are stretched by the same G, taken from their mean chroma.
        double a2prime = target.a * (1 + G);
        double b1prime = sample.b;
        double b2prime = target.b;

        double C1prime = Math.Sqrt(a1prime * a1prime + b1prime * b1prime);
        double C2prime = Math.Sqrt(a2prime * a2prime + b2prime * b2prime);

        double h1prime = ColorimetryCommon.MakeAnglePositive(ColorimetryCommon.CalculateH(a1prime, b1prime));
        double h2prime = ColorimetryCommon.MakeAnglePositive(ColorimetryCommon.CalculateH(a2prime, b2prime));


        // Hue angles are lifted so that they differ by at most 180°. For example, h1 = 10 and h2 =
        // 350 gives h1 = 370. The difference becomes 20° and the mean becomes 360°, not 180°.
        double h1primeCorrected = h1prime + ((h1prime < h2prime) && (Math.Abs(h1prime - h2prime) > 180)
            ? 360
            : 0);
        double h2primeCorrected = h2prime + ((h1prime > h2prime) && (Math.Abs(h1prime - h2prime) > 180)
            ? 360
            : 0);

        //calculate deltas
        double deltaL = sample.L - target.L;
        double deltaC = C1prime - C2prime;

        // The signed hue difference is taken from the corrected angles. It uses the geometric mean
        // of the two chromas rather than a difference of hue angles alone.
        double deltaH = 2 * Math.Sqrt(C1prime * C2prime) *
                        Math.Sin((h1primeCorrected - h2primeCorrected) / 2 *
                                 DegreeToRadiants);

        double deltaE;
        //Calculate the means
        double HPrimeMean = (h1primeCorrected + h2primeCorrected) / 2;
        double LPrimeMean = (sample.L + target.L) / 2;
        double CPrimeMean = (C1prime + C2prime) / 2;

        // T varies the hue weight SH with the mean hue angle.
        double T = 1 - 0.17 *
            Math.Cos((HPrimeMean - 30) * DegreeToRadiants) + 0.24 *
            Math.Cos(2 * HPrimeMean * DegreeToRadiants) + 0.32 *
            Math.Cos((3 * HPrimeMean + 6) * DegreeToRadiants) - 0.2 *
            Math.Cos((4 * HPrimeMean - 63) * DegreeToRadiants);

        //calculate SL, SC, SH and RT
        double SL = 1 + 0.015 * (Math.Pow(LPrimeMean - 50, 2) / Math.Sqrt(20 + Math.Pow(LPrimeMean - 50, 2)));

        double SC = 1 + 0.045 * CPrimeMean;
        double SH = 1 + 0.015 * CPrimeMean * T;
        // RT is a rotation term that is non-zero mainly for mean hues near 275°. It grows with
        // mean chroma, and its product with the chroma and hue terms is added under the root.
        double RT = -2 * Math.Sqrt(Math.Pow(CPrimeMean, 7) /
                                   (Math.Pow(CPrimeMean, 7) +
                                    Math.Pow(25, 7))) * Math.Sin(2 * 30 * Math.Exp(-Math.Pow((HPrimeMean - 275) / 25, 2)) *
                                                                 DegreeToRadiants);

        double if1 = deltaL / (kL * SL);
        double if2 = deltaC / (kC * SC);
        double if3 = deltaH / (kH * SH);

        deltaE = Math.Sqrt(Math.Pow(if1, 2) + Math.Pow(if2, 2) + Math.Pow(if3, 2) + RT * if2 * if3);

        DeltaE2000ResultDto result =
            new DeltaE2000ResultDto(deltaE, deltaL, deltaC, deltaH, if1, if2, if3, kL, kC, kH);

        return result;
    }
}

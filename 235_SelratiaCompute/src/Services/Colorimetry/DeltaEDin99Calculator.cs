/*
 * Converts target and sample into DIN99 coordinates with the injected calculator, passing the kC
 * and kE parameters. It then computes the Euclidean difference there, with component deltas and a
 * signed hue difference.
 */
namespace Selratia.Compute.Services.Colorimetry;

using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using System;

public class DeltaEDin99Calculator(IDin99CoordinateCalculator din99CoordinateCalculator) : IDeltaEDin99Calculator
{
    public DeltaEDin99ResultDto Calculate(IHasLabCh target, IHasLabCh sample,
        double kC = 1.0, double kE = 1.0)
    {
        IHasLabCh target1 = din99CoordinateCalculator.Din99LabChFromCieLabCh(target, kC, kE);
        IHasLabCh sample1 = din99CoordinateCalculator.Din99LabChFromCieLabCh(sample, kC, kE);

        double deltaa = sample1.a - target1.a;
        double deltab = sample1.b - target1.b;
        double deltaL = sample1.L - target1.L;
        double deltaC = sample1.C - target1.C;

        double squareDeltaL = deltaL * deltaL;
        double squaredSumDeltaL = squareDeltaL + deltaa * deltaa + deltab * deltab;

        double deltaHsq = squaredSumDeltaL - squareDeltaL - deltaC * deltaC;

        // A NaN radicand stays NaN. Otherwise negative rounding residue is clamped to 0 before the
        // root.
        if (!double.IsNaN(deltaHsq))
        {
            deltaHsq = (deltaHsq >= 0) ? Math.Sqrt(deltaHsq) : 0;
        }


        // Because of the ≥ test, equal cross products, such as identical hue directions, take the
        // negative branch. With a zero hue difference this gives −0.
        if (sample1.a * target1.b >= target1.a * sample1.b)
        {
            deltaHsq *= -1;
        }

        double deltaE = Math.Sqrt(squaredSumDeltaL);

        DeltaEDin99ResultDto result = new DeltaEDin99ResultDto(deltaE, deltaL, deltaC, deltaHsq, deltaa, deltab);
        return result;
    }
}

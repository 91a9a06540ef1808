/*
 * Computes the plain CIELAB colour difference as the Euclidean distance in L, a, b. It also
 * returns the component differences and a signed hue difference derived from them.
 */
namespace Selratia.Compute.Services.Colorimetry;

using System;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public class DeltaECalculator : IDeltaECalculator
{
    public DeltaELabCHResultDto Calculate(IHasLabCh target, IHasLabCh sample)
    {
        double a1 = sample.a;
        double b1 = sample.b;
        double a2 = target.a;
        double b2 = target.b;

        double deltaa = a1 - a2;
        double deltab = b1 - b2;
        double deltaL = sample.L - target.L;
        double deltaC = sample.C - target.C;

        double squareDeltaL = deltaL * deltaL;
        double squaredSumDeltaL = squareDeltaL + deltaa * deltaa + deltab * deltab;

        // ΔH² = ΔE² − ΔL² − ΔC². It is clamped to 0 when not positive, so the stored value is the
        // hue difference itself, not its square.
        double deltaHsq = squaredSumDeltaL - squareDeltaL - deltaC * deltaC;
        deltaHsq = deltaHsq > 0 ? Math.Sqrt(deltaHsq) : 0;

        // The sign follows the cross product of the two (a, b) vectors, and a1·b2 > a2·b1 makes
        // the hue difference negative.
        if (a1 * b2 > a2 * b1)
        {
            deltaHsq *= -1;
        }

        double newdE = Math.Sqrt(squaredSumDeltaL);

        DeltaELabCHResultDto result = new DeltaELabCHResultDto(newdE, deltaL, deltaa, deltab, deltaC, deltaHsq);
        return result;
    }
}

/*
 * Computes the CIE94 colour difference of a sample from a target. The chroma and hue weights
 * depend only on the target's chroma, so swapping the inputs can change the result.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public class DeltaE94Calculator : IDeltaE94Calculator
{
    public DeltaE94ResultDto Calculate(IHasLabCh target, IHasLabCh sample,
        double kL = 1.0,
        double kC = 1.0,
        double kH = 1.0)
    {
        // Both weights come from the target C alone. For example, C = 20 gives sC = 1.9 and sH =
        // 1.3.
        double sC = 1.00 + 0.045 * target.C;
        double sH = 1.00 + 0.015 * target.C;

        double deltaL = sample.L - target.L;
        double deltaa = sample.a - target.a;
        double deltab = sample.b - target.b;
        double deltaC = sample.C - target.C;

        // Despite its name, deltaE holds the hue difference, which is sqrt(Δa² + Δb² − ΔC²).
        // Math.Abs keeps the root real when rounding makes the radicand slightly negative.
        double deltaE = Math.Sqrt(Math.Abs(deltaa * deltaa + deltab * deltab - deltaC * deltaC));
        double deltaE94;

        // The lightness weight SL is 1, so only kL scales this term. The weighted components are
        // what the result stores.
        deltaL /= kL * 1.0;
        deltaC /= kC * sC;
        deltaE /= kH * sH;

        deltaE94 = Math.Sqrt(Math.Pow(deltaL, 2) + Math.Pow(deltaC, 2) + Math.Pow(deltaE, 2));

        DeltaE94ResultDto result = new DeltaE94ResultDto(deltaE94, deltaL, deltaC, deltaE, kL, kC, kH);
        return result;
    }
}

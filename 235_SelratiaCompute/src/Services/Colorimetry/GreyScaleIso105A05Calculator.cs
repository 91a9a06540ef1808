/*
 * Computes a weighted colour difference from ΔL, ΔC and ΔH using mean chroma and mean hue, and
 * maps it to a rating from 5 down to 1 in half steps.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public class GreyScaleIso105A05Calculator : IGreyScaleIso105A05Calculator
{
    private IDeltaECalculator deltaECalculator;

    public GreyScaleIso105A05Calculator(IDeltaECalculator deltaECalculator)
    {
        this.deltaECalculator = deltaECalculator;
    }

    public double CalculateValue(IHasLabCh target, IHasLabCh sample)
    {
        var deltaResult = deltaECalculator.Calculate(target, sample);

        var c = (target.C + sample.C) / 2;
        var hm = CalculateIntermediateHm(target, sample);
        var x = CalculateIntermediateX(hm);

        var dC = deltaResult.DeltaC;
        var dH = deltaResult.DeltaH;

        // dCR grows with mean chroma and with hue near 280°, through x. The chroma and hue terms
        // are then divided by 1 + (0.02 c)² and 1 + (0.01 c)².
        var dCR = dC * c * Math.Exp(-x) / 100;
        var dCF = (dC - dCR) / (1 + 20 * c / 1000 * (20 * c / 1000));
        var dHF = (dH - dCR) / (1 + 10 * c / 1000 * (10 * c / 1000));

        return Math.Sqrt(deltaResult.DeltaL * deltaResult.DeltaL + dCF * dCF + dHF * dHF);
    }

    public double? CalculateRating(double deltaEf)
    {
        if (double.IsNaN(deltaEf))
        {
            return null;
        }

        if (deltaEf < 0.4) return 5;
        if (deltaEf < 1.25) return 4.5;
        if (deltaEf < 2.1) return 4;
        if (deltaEf < 2.95) return 3.5;
        if (deltaEf < 4.1) return 3;
        if (deltaEf < 5.8) return 2.5;
        if (deltaEf < 8.2) return 2;
        if (deltaEf < 11.6) return 1.5;
        return 1;
    }

    private double CalculateIntermediateHm(IHasLabCh target, IHasLabCh sample)
    {
        var deltaH = target.h - sample.h;
        var hSum = target.h + sample.h;

        // Averages hues across the 0/360 wrap: 300 and 10 give 155 + 180 = 335, while 350 and 10
        // sum to 360 and give 180 − 180 = 0.
        if (Math.Abs(deltaH) <= 180)
        {
            return hSum / 2;
        }

        if (Math.Abs(deltaH) > 180 && Math.Abs(hSum) < 360)
        {
            return hSum / 2 + 180;
        }

        return hSum / 2 - 180;
    }

    private double CalculateIntermediateX(double hm)
    {
        // x is the squared hue distance from 280° in 30° units, taken the short way round: hm 250
        // gives 1, and hm 0 gives (80 / 30)², about 7.1.
        if (Math.Abs(hm - 280) <= 180)
        {
            return (hm - 280) / 30 * ((hm - 280) / 30);
        }

        return (360 - Math.Abs(hm - 280)) / 30 * ((360 - Math.Abs(hm - 280)) / 30);
    }
}

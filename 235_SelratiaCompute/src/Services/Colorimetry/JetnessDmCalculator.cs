/*
 * Derives the jetness difference Dm by running the Mc and My calculators on the same XYZ values
 * and subtracting My from Mc.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

/// <summary>
/// Calculates the jetness parameter Dm
/// </summary>
public class JetnessDmCalculator : IJetnessDmCalculator
{
    private IJetnessMcCalculator jetnessMcCalculator;

    private IJetnessMyDin55979Rev1989Calculator jetnessMyDin55979Rev1989Calculator;

    public JetnessDmCalculator(IJetnessMcCalculator jetnessMcCalculator, IJetnessMyDin55979Rev1989Calculator jetnessMyDin55979Rev1989Calculator)
    {
        this.jetnessMcCalculator = jetnessMcCalculator;
        this.jetnessMyDin55979Rev1989Calculator = jetnessMyDin55979Rev1989Calculator;
    }

    public double Calculate(IHasXYZxy xyz)
    {
        double jetnessMc = jetnessMcCalculator.Calculate(xyz);
        double jetnessMy = jetnessMyDin55979Rev1989Calculator.Calculate(xyz);
        return JetnessDm(jetnessMc, jetnessMy);
    }

    public double JetnessDm(double jetnessMc, double jetnessMy)
    {
        // Both calculators use log10(100/Y), so the Y terms cancel and Dm = 100·(log10(94.81/X) −
        // log10(107.34/Z)). Example: X=Y=Z=1 gives 194.61 − 200 ≈ −5.39.
        return jetnessMc - jetnessMy;
    }
}

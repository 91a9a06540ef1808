/*
 * Computes mid-tone spread either from c, m and y with c0, m0 and y0, or from three
 * tone-value-increase deltas for cyan, magenta and yellow.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IMidToneSpreadCalculator
{
    double Calculate(double c, double m, double y,
        double c0, double m0, double y0);

    double CalculateAlternative(double deltaToneValueIncreaseForCyan,
        double deltaToneValueIncreaseForMagenta, double deltaToneValueIncreaseForYellow);
}

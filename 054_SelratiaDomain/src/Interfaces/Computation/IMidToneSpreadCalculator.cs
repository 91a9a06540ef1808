/*
 * Declares two mid-tone spread calculations returning a double: one from the six values c, m, y,
 * c0, m0 and y0, the other from three per-colour deltas.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IMidToneSpreadCalculator
{
    double CalculateMidToneSpread(double c, double m, double y, double c0, double m0, double y0);

    double CalculateMidToneSpreadAlternative(
        double deltaToneValueIncreaseForCyan,
        double deltaToneValueIncreaseForMagenta,
        double deltaToneValueIncreaseForYellow);
}

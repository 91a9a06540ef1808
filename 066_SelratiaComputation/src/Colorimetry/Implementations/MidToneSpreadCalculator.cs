/*
 * A thin adapter: both domain methods forward their arguments unchanged to one compute-layer
 * calculator, with no added checks or unit conversion.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <summary>
/// Mid-tone spread for the domain interface, computed by the compute layer's calculator.
/// </summary>
public class MidToneSpreadCalculator : IMidToneSpreadCalculator
{
    /// <summary>
    /// The adapter creates one calculator instance and reuses it for both methods.
    /// </summary>
    private readonly Compute.Services.Colorimetry.MidToneSpreadCalculator calculator = new();

    public double CalculateMidToneSpread(double c, double m, double y, double c0, double m0, double y0)
        => calculator.Calculate(c, m, y, c0, m0, y0);

    /// <summary>
    /// Takes only the three tone value increase differences and forwards them in cyan, magenta,
    /// yellow order.
    /// </summary>
    public double CalculateMidToneSpreadAlternative(
        double deltaToneValueIncreaseForCyan,
        double deltaToneValueIncreaseForMagenta,
        double deltaToneValueIncreaseForYellow)
        => calculator.CalculateAlternative(deltaToneValueIncreaseForCyan, deltaToneValueIncreaseForMagenta, deltaToneValueIncreaseForYellow);
}

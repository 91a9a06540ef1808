using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public partial class MidToneSpreadCalculator : IMidToneSpreadCalculator
{
    /// <summary>
    /// Takes each channel's tone value increase as its value minus its reference (c - c0, m - m0,
    /// y - y0) and returns the spread of those three increases.
    /// </summary>
    public double Calculate(double c, double m, double y, double c0, double m0, double y0)
    {
        return CalculateAlternative(c - c0, m - m0, y - y0);
    }
}

using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using System;

namespace Selratia.Compute.Services.Colorimetry;

/// <summary>
/// Calculates the common or established part My.
/// </summary>
public class JetnessMyDin55979Rev1989Calculator : IJetnessMyDin55979Rev1989Calculator
{
    public double Calculate(IHasXYZxy xyz)
    {
        // Y of 1 gives 200 and Y of 10 gives 100. Y at zero gives infinity.
        return 100 * Math.Log10(100 / xyz.Y);
    }
}

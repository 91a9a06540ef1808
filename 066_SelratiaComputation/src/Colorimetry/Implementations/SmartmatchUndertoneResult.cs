/*
 * Immutable holder for the undertone fit's outcome: the colour difference reported by the fit and
 * the level at which it was found.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

public class SmartmatchUndertoneResult : ISmartmatchUndertoneResult
{
    public SmartmatchUndertoneResult(double smartmatchDelta, double smartmatchLevel)
    {
        SmartmatchDelta = smartmatchDelta;
        SmartmatchLevel = smartmatchLevel;
    }

    public double SmartmatchDelta { get; }
    public double SmartmatchLevel { get; }
}

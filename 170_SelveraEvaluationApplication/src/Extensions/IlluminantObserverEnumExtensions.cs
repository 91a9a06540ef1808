using Selratia.Compute.Abstractions.Enums;

namespace Selvera.Evaluation.Application.Extensions;

/// <summary>Helpers for spectral engine IlluminantObserver (int values).</summary>
public static class IlluminantObserverEnumExtensions
{
    /// <summary>True for LED illuminant observer rows (values 24 through 41).</summary>
    public static bool IsLedIlluminantObserver(this IlluminantObserverEnum illuminantObserver)
    {
        // Inclusive on both ends, covering 18 enum values.
        return (int)illuminantObserver is >= 24 and <= 41;
    }
}

using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Returns coordinates re-expressed for the requested illuminant/observer.
/// </summary>
public interface IChromaticAdaptationCalculator
{
    /// <summary>
    /// Complete chromatic adaptation transform from current observer to illuminantObserverToForced
    /// </summary>
    CieCoordinatesDto FullChromaticAdaptation(CieCoordinatesDto colorCieCoordinateFrom,
        IlluminantObserver illuminantObserverToForced);
}

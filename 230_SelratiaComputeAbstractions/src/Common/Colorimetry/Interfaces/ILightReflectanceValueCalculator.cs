using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Light reflectance value derived from lightness.
/// </summary>
public interface ILightReflectanceValueCalculator
{
    /// <summary>
    ///     Get LRV value
    /// </summary>
    /// <param name="cieL">CIE 1976 L* lightness value</param>
    double CalculateLightReflectanceValue(double cieL, IlluminantObserver illuminantObserver);
}

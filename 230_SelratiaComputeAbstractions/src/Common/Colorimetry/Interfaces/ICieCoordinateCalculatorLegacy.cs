namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// The RGB components are integers in the 0 to 255 range.
/// </summary>
public interface ICieCoordinateCalculatorLegacy
{
    /// <summary>
    /// Returns color coordinates for specific RGB values (0..255, off GretagBeth Eye-One lookup table)
    /// </summary>
    CieCoordinatesDto CalculateFromRgb(int r, int g, int b);
}

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// SelreRel/LCh from XYZ relative to a supplied white point.
/// </summary>
public interface IHunterCoordinateCalculator
{
    /// <summary>
    /// whitePoint is passed explicitly, so it is not read from colorCoordXYZxy.
    /// </summary>
    LabChDto SelreRelChFromXYZxy(IHasXYZxy colorCoordXYZxy, IHasXYZxy whitePoint);
}

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
///     Provides methods to calculate all color differences between 2 global color coordinates results in an
///     IColorDifference object.
/// </summary>
public interface IColorDifferenceCalculator
{
    #region Compare Colors

    /// <summary>
    ///     calculates the color difference between two 2 colors (without xyzColor calculations)
    /// </summary>
    /// <returns>color difference result object</returns>
    IColorDifference ColorDifference(IColorCoordinate standard, IColorCoordinate sample);

    /// <returns>color difference result object</returns>
    IDeltaELabCHResult DeltaLabCH(IColorCoordLabCh standard, IColorCoordLabCh sample);

    /// <returns>color difference result object</returns>
    IDeltaXYZxyResult DeltaXYZxy(IColorCoordXYZxy standard, IColorCoordXYZxy sample);

    /// <summary>
    ///     Calculates CIE 1976 color difference dE (between 0 and 100) for vectorial calculations
    /// </summary>
    double DeltaCieLab(IColorCoordLabCh standard, IColorCoordLabCh sample);

    #endregion
}

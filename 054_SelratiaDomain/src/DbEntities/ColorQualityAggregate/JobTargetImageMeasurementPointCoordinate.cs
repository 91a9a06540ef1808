namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

/// <summary>
/// Coordinates are relative, so they stay valid if the image is shown at another size; a point at X
/// = 0.5, Y = 0.5 on a 800x600 image sits at pixel 400, 300.
/// </summary>
public class JobTargetImageMeasurementPointCoordinate
{
    #region properties

    /// <summary>
    ///     relative x position between 0 and 1
    /// </summary>
    public double X { get; set; }

    /// <summary>
    ///     relative Y position between 0 and 1
    /// </summary>
    public double Y { get; set; }

    /// <summary>
    /// Orders the coordinates within one point, separate from the point's own SortOrder.
    /// </summary>
    public int SortOrder { get; set; }

    #endregion
}

using Selratia.Domain.Abstractions.Tracking;
namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

/// <inheritdoc />
public class JobTargetImageMeasurementPoint : ModelBase
{
    #region properties

    /// <summary>
    /// Plain SetValue is used here rather than SetValuePersistent, since points are stored inside
    /// the parent's PointsBlob and not as rows of their own.
    /// </summary>
    private int id;
    private List<JobTargetImageMeasurementPointCoordinate>? coordinates;
    private int sortOrder;
    private string? label;
    private Guid standardOid;

    public int Id
    {
        get { return id; }
        set { SetValue(ref id, value); }
    }

    /// <summary>
    /// May be null as well as empty; callers must handle both before reading positions.
    /// </summary>
    public List<JobTargetImageMeasurementPointCoordinate>? Coordinates
    {
        get { return coordinates; }
        set { SetValue(ref coordinates, value); }
    }

    public int SortOrder
    {
        get { return sortOrder; }
        set { SetValue(ref sortOrder, value); }
    }

    /// <summary>
    /// label of the MeasurementPoint in the image
    /// </summary>
    public string? Label
    {
        get { return label; }
        set { SetValue(ref label, value); }
    }

    /// <summary>
    /// the standard that is to be matched to this MeasurementPoint.
    /// The JoTaStMe can hold an override (that would be set here). The default is set
    /// in Job under Measurements
    /// </summary>
    public Guid StandardOid
    {
        // Guid.Empty means no override, so the default standard from the job applies.
        get { return standardOid; }
        set { SetValue(ref standardOid, value); }
    }

    #endregion
}

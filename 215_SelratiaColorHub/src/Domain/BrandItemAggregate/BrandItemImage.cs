/*
 * Holds an image of a brand item: its name, size, type code, raw bytes, and the measurement points
 * placed on it. It can also swap which shade a point refers to.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Selratia.ColorHub.Domain.BrandItemAggregate;

[Table("BrandItemImages")]
public class BrandItemImage : DomainObjectWithSourceId
{
    public string Name { get; set; } = string.Empty;
    public int Width { get; set; }
    public int Height { get; set; }
    public int Type { get; set; }
    public byte[] ImageBlob { get; set; } = [];
    public Guid BrandItemId { get; set; }
    public List<BrandItemMeasurementPoint> MeasurementPoints { get; set; } = [];
    /// <summary>
    /// The chained constructor sets the scalar fields first. The given point list is then stored as
    /// is.
    /// </summary>
    public BrandItemImage(Guid sourceId, string name, int width, int height, int type, byte[] imageBlob, List<BrandItemMeasurementPoint> measurementPoints)
    : this(SequentialGuidCreatorStatic.NewGuid(), sourceId, name, width, height, type, imageBlob)
    {
        MeasurementPoints = measurementPoints;
    }

    public BrandItemImage(Guid id, Guid sourceId, string name, int width, int height, int type, byte[] imageBlob): base(id, sourceId)
    {
        Name = name;
        Width = width;
        Height = height;
        Type = type;
        ImageBlob = imageBlob;
    }

    /// <summary>
    /// Changes only the first point whose ShadeId equals oldShadeId; any later points with the same
    /// shade keep the old id. If no point matches, nothing changes.
    /// </summary>
    public void RemapMeasurementPointShades(Guid oldShadeId, Guid newShadeId)
    {
        var measurementPoint = MeasurementPoints.Where(mp => mp.ShadeId == oldShadeId).FirstOrDefault();
        if (measurementPoint != null)
            measurementPoint.ShadeId = newShadeId;
    }
}

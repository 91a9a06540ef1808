/*
 * Describes one labeled point on a brand item image, given by PointX and PointY. Each point has a
 * sort order and the shade it refers to, and BrandItemImageId is assigned outside the
 * constructors.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Selratia.ColorHub.Domain.BrandItemAggregate;

[Table("BrandItemMeasurementPoints")]
public class BrandItemMeasurementPoint : DomainObject
{
    public string Label { get; set; }
    public string Comment { get; set; }
    public bool MeasureAverage { get; set; }
    public double PointX { get; set; }
    public double PointY { get; set; }
    public int SortOrder { get; set; }
    /// <summary>
    /// BrandItemImage.RemapMeasurementPointShades rewrites this value when a shade is remapped.
    /// </summary>
    public Guid ShadeId { get; set; }
    public Guid BrandItemImageId { get; set; }

    /// <summary>
    /// Generates a new sequential id and delegates to the id-taking constructor.
    /// </summary>
    public BrandItemMeasurementPoint(
        string label, string comment, bool measureAverage, double pointX, double pointY, int sortOrder, Guid shadeId
    ) : this(
        SequentialGuidCreatorStatic.NewGuid(), label, comment, measureAverage, pointX, pointY, sortOrder, shadeId
    )
    { }

    public BrandItemMeasurementPoint(
        Guid id,
        string label, string comment, bool measureAverage, double pointX, double pointY, int sortOrder, Guid shadeId
    ) : base(id)
    {
        Label = label;
        Comment = comment;
        MeasureAverage = measureAverage;
        PointX = pointX;
        PointY = pointY;
        SortOrder = sortOrder;
        ShadeId = shadeId;
    }
}

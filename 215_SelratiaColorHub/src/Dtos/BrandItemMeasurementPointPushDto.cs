/*
 * Describes one measurement point on a brand item image: the shade it refers to, a label and
 * comment, its X and Y position, whether to measure an average, and its sort order.
 */
namespace Selratia.ColorHub.Dtos;

public class BrandItemMeasurementPointPushDto
{
    public BrandItemMeasurementPointPushDto(Guid shadeId, string label, string comment, bool measureAverage, double pointX, double pointY, int sortOrder)
    {
        ShadeId = shadeId;
        Label = label;
        Comment = comment;
        MeasureAverage = measureAverage;
        PointX = pointX;
        PointY = pointY;
        SortOrder = sortOrder;
    }

    public Guid ShadeId { get; set; }
    public string Label { get; set; }
    public string Comment { get; set; }
    public bool MeasureAverage { get; set; }
    public double PointX { get; set; }
    public double PointY { get; set; }
    public int SortOrder { get; set; }
}

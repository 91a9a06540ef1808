/*
 * Describes one measurement point on a brand-item image, tied to a shade by ShadeId, with its
 * position, optional label and comment, and sort order.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

using Newtonsoft.Json;

public class BrandItemMeasurementPointDto
{
    public BrandItemMeasurementPointDto(Guid shadeId,
                                        string? label,
                                        string? comment,
                                        bool measureAverage,
                                        double pointX,
                                        double pointY,
                                        int sortOrder)
    {
        // Copies each argument unchanged; PointX and PointY are doubles with no range limits
        // applied here, and MeasureAverage is kept as a plain flag.
        ShadeId = shadeId;
        Label = label;
        Comment = comment;
        MeasureAverage = measureAverage;
        PointX = pointX;
        PointY = pointY;
        SortOrder = sortOrder;
    }

    public Guid ShadeId { get; set; }
    public string? Label { get; set; }
    public string? Comment { get; set; }
    public double PointX { get; set; }
    public double PointY { get; set; }
    public int SortOrder { get; set; }
    public bool MeasureAverage { get; set; }
}

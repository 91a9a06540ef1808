/*
 * Immutable point on an image with coordinates, a label, an id and a sort order. Its Id is
 * compared with the selected point id in ImageMeasurementPointViewModel.
 */
namespace Selratia.Ui.Widgets.MeasurementAssignment.Models;

public class MeasurementPointModel(double x, double y, string label, int id, int sortOrder)
{
    public double X { get; } = x;
    public double Y { get; }= y;
    public string Label { get; }= label;
    public int SortOrder { get; } = sortOrder;
    public int Id { get; } = id;
}

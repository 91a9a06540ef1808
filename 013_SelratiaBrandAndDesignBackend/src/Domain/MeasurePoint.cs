/*
 * Labelled point with non-negative X and Y coordinates, a comment and a sort order, identified by
 * a Guid that never changes after creation.
 */
using Selratia.BrandAndDesign.Backend.Domain.Shared;
using Selratia.BrandAndDesign.Backend.Services;
using Newtonsoft.Json;
namespace Selratia.BrandAndDesign.Backend.Domain;

public class MeasurePoint
{
    public Guid Oid { get; }
    public double X { get; private set; }
    public double Y { get; private set; }
    public string Label { get; private set; }
    public string Comment { get; private set; }
    public int SortOrder { get; private set; }
        
    /// <summary>
    /// Newtonsoft uses this private constructor, so deserialized points keep their stored Oid.
    /// </summary>
    [JsonConstructor]
    private MeasurePoint(Guid oid, double x, double y, string label, string comment, int sortOrder)
    {
        Oid = oid;
        X = x;
        Y = y;
        Comment = comment;
        Label = label;
        SortOrder = sortOrder;
    }

    public MeasurePoint(PositiveDouble x, PositiveDouble y, string label, string comment, int sortOrder)
        : this(SequentialGuidCreatorStatic.NewGuid(), x, y, label, comment, sortOrder) { }

    /// <summary>
    /// Updates every field except the Oid. Doubles passed here convert through PositiveDouble, so a
    /// negative coordinate throws.
    /// </summary>
    public void UpdatePoint(PositiveDouble x, PositiveDouble y, string label, string comment, int sortOrder)
    {
        X = x;
        Y = y;
        Comment = comment;
        Label = label;
        SortOrder = sortOrder;
    }
}

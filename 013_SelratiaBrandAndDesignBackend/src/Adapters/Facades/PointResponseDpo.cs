/*
 * Immutable point response with optional coordinates, label, comment and sort order.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class PointResponseDpo(Guid oid, double? x, double? y, string? label, string? comment, int? sortOrder)
    : IPointResponseDto
{
    /// <summary>
    /// The property type is nullable, but the constructor takes a non-null Guid, so instances built
    /// here always have an Oid.
    /// </summary>
    public Guid? Oid { get; } = oid;
    public double? X { get; } = x;
    public double? Y { get; } = y;
    public string? Label { get; } = label;
    public string? Comment { get; } = comment;
    public int? SortOrder { get; } = sortOrder;
}

/*
 * Point response holding optional coordinates, label, full name, sort order, id and comment.
 */
using System;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class PointResponseDto : IPointResponseDto
{
    public PointResponseDto(double? x, double? y, string label,
        string fullName, int? sortOrder, Guid oid, string comment)
    {
        Oid = oid;
        Comment = comment;
        X = x;
        Y = y;
        Label = label;
        FullName = fullName;
        SortOrder = sortOrder;
    }

    /// <summary>
    /// Oid, X and Y have setters and can change after construction. Label, Comment, FullName and
    /// SortOrder are fixed.
    /// </summary>
    public Guid? Oid { get; set; }
    public double? X { get; set; }
    public double? Y { get; set; }
    public string Label { get; }
    public string Comment { get; }
    public string FullName { get; }
    public int? SortOrder { get; }
}

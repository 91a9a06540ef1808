/*
 * Immutable response object for one standard: the constructor copies every value into a get-only
 * property without checking or converting it.
 */
using System;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

/// <summary>
/// A standard as the brand and design backend lists it for a brand or brand item.
/// </summary>
public class StandardResponseDto : IStandardResponseDto
{
    public StandardResponseDto(Guid oid, Guid fulltoneSampleOid, string name, double? cieL, double? cieA, double? cieB,
        Rgb previewRgb, DateTime createdAt, DateTime? modifiedAt, double breakdownLevel)
    {
        Oid = oid;
        FulltoneSampleOid = fulltoneSampleOid;
        Name = name;
        // Each of the three CIE values is nullable on its own, so a standard may carry some, all
        // or none of them.
        CieL = cieL;
        CieA = cieA;
        CieB = cieB;
        PreviewRgb = previewRgb;
        CreatedAt = createdAt;
        // ModifiedAt is nullable while CreatedAt always holds a value.
        ModifiedAt = modifiedAt;
        // BreakdownLevel is a plain double and is never null.
        BreakdownLevel = breakdownLevel;
    }

    public Guid Oid { get; }
    public Guid FulltoneSampleOid { get; }
    public string Name { get; }
    public double? CieL { get; }
    public double? CieA { get; }
    public double? CieB { get; }
    public Rgb PreviewRgb { get; }
    public DateTime CreatedAt { get; }
    public DateTime? ModifiedAt { get; }
    public double BreakdownLevel { get; }
}


/*
 * Full detail of one colour standard: identity, its substrate detail, CIE L*a*b* and C*h values
 * with illuminant and observer, stored spectra, audit fields, custom properties, offsets and
 * tolerances. Most values are nullable; CreationDate and Observer are value types and read as
 * their defaults when not set.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class StandardDetailDto
{
    public Guid Oid { get; set; }

    public string? Name { get; set; }

    public string? ColorPreview { get; set; }

    public string? Id { get; set; }

    public SubstrateDetailDto? Substrate { get; set; }

    public string? Memo { get; set; }

    public double? CieL { get; set; }

    public double? CieA { get; set; }

    public double? CieB { get; set; }

    public double? CieC { get; set; }

    public double? CieH { get; set; }

    public double? Contrast { get; set; }

    public string? Illuminant { get; set; }

    /// <summary>
    /// Plain int rather than nullable, so an unset observer reads as 0 rather than as missing.
    /// </summary>
    public int Observer { get; set; }

    public List<SpectrumDto>? Spectrum { get; set; }

    public DateTime CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    public string? UserModified { get; set; }

    public List<CustomPropertyDto>? CustomProperties { get; set; }

    /// <summary>
    /// Nullable link to another sample; null means no such sample is referenced.
    /// </summary>
    public Guid? FulltoneSampleOid { get; set; }

    public double? BreakdownLevel { get; set; }

    public double? OffsetL { get; set; }

    public double? OffsetA { get; set; }

    public double? OffsetB { get; set; }

    public double? OffsetGloss { get; set; }

    /// <summary>
    /// Starts as an empty list, so callers can add tolerances without a null check; the other lists
    /// here start as null.
    /// </summary>
    public List<ToleranceDto> Tolerances { get; set; } = [];
}

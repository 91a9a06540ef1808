/*
 * Describes a color-match template: id, name, preview, gravimetric and volumetric content, memo,
 * expert-system flag, colorant set as a string, audit fields and custom properties.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ColormatchTemplateDetailDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public string? ColorPreview { get; set; }
    public double? GravimetricContent { get; set; }
    public double? VolumetricContent { get; set; }
    public string? Memo { get; set; }
    public bool? ExpertSystem { get; set; }
    public string? ColorantSet { get; set; }
    /// <summary>
    /// Unlike ModificationDate, CreationDate is non-nullable and reads DateTime.MinValue when
    /// unset.
    /// </summary>
    public DateTime CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public string? UserModified { get; set; }
    public List<CustomPropertyDto>? CustomProperties { get; set; }
}

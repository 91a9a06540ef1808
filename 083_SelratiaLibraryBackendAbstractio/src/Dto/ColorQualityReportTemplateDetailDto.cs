/*
 * Describes a report template: id, name, comment, page size, orientation and folder path, with
 * audit fields and custom properties.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ColorQualityReportTemplateDetailDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public string? Comment { get; set; }
    /// <summary>
    /// PageSize is a non-nullable int, so it reads 0 when unset.
    /// </summary>
    public int PageSize { get; set; }
    public string? Orientation { get; set; }
    public string? FolderPath { get; set; }
    public DateTime? CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public string? UserModified { get; set; }
    public List<CustomPropertyDto>? CustomProperties { get; set; }
}

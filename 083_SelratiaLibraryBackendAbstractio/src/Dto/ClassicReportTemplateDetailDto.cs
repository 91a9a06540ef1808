/*
 * Holds a report template's id, name, type string and nullable creation, modification and
 * last-modifier fields.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ClassicReportTemplateDetailDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public string? Type { get; set; }
    public DateTime? CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public string? UserModified { get; set; }
}

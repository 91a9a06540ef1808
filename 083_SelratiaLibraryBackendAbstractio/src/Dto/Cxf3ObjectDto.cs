/*
 * Summarizes an object by name, id, comment, preview, optional CIE L, a, b values and creation
 * date.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class Cxf3ObjectDto
{
    public string? Name { get; set; }
    public string? Id { get; set; }
    public string? Comment { get; set; }
    public string? ColorPreview { get; set; }
    public double? CieL { get; set; }
    public double? CieA { get; set; }
    public double? CieB { get; set; }
    public DateTime? CreationDate { get; set; }
}

/*
 * Carries the fields for a new brand, with Name and Status required and an optional target folder,
 * id, description and property data.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class CreateBrandRequestDto
{
    public string? Id { get; set; }
    [Required]
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    [Required]
    public string Status { get; set; } = null!;
    public Guid? FolderOid { get; set; }

    public Dictionary<string, string>? PropertyData { get; set; }
}

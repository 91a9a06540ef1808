/*
 * Carries the fields for a new brand item; Name and Status are required, while Id, Description and
 * property data are optional.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class CreateBrandItemRequestDto
{
    public string? Id { get; set; }
    [Required]
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    [Required]
    public string Status { get; set; } = null!;

    public Dictionary<string, string>? PropertyData { get; set; }
}

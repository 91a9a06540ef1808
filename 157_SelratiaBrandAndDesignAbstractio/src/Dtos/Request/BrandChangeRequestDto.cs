/*
 * Carries edits for an existing brand; only BrandOid is marked required, while name, description,
 * status and property data are optional.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class BrandChangeRequestDto
{
    [Required]
    public Guid? BrandOid { get; set; }
    public string? NewName { get; set; }
    public string? NewDescription { get; set; }
    public string? NewStatus { get; set; }

    public Dictionary<string, string>? NewPropertyData { get; set; }
}

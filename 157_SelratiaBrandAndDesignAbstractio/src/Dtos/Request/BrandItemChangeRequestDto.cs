/*
 * Carries edits for a brand item; its oid, new name and new status are marked required, while
 * moving it to NewBrandOid and other changes are optional.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class BrandItemChangeRequestDto
{
    [Required]
    public Guid? BrandItemOid { get; set; }
    public Guid? NewBrandOid { get; set; }
    [Required]
    public string? NewName { get; set; }
    public string? NewDescription { get; set; }
    [Required]
    public string? NewStatus { get; set; }

    public Dictionary<string, string>? NewPropertyData { get; set; }
}

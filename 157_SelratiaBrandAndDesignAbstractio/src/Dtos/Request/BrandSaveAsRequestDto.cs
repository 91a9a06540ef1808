/*
 * Requests a copy of a brand under a new name in a given folder; all three fields are required.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class BrandSaveAsRequestDto
{
    [Required]
    public Guid? OriginalBrandOid { get; set; }
    [Required]
    public string? NewBrandName { get; set; }
    [Required]
    public Guid? NewFolderOid { get; set; }
}

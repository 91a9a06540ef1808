/*
 * Collects search criteria: which result kinds to return, text and property filters, CIE colour
 * targets with delta-E limits, folder, group, status and date windows, and paging.
 */
using System.Collections.Generic;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class SearchRequestDto
{
    public SearchRequestDto()
    {
        // Properties starts as an empty dictionary rather than null, while OrderBy and every other
        // filter start unset.
        Properties = new Dictionary<string, string>();
    }

    // Flags for what item types to return
    public bool SearchBrands { get; set; }
    public bool SearchSubBrands { get; set; }
    public bool SearchBrandItems { get; set; }

    public string? Name { get; set; }
    public string? Id { get; set; }
    public string? Description { get; set; }
    public Dictionary<string, string>? Properties { get; set; }
    public Dictionary<string, string>? OrderBy { get; set; }

    public double? CieL { get; set; }
    public double? CieA { get; set; }
    public double? CieB { get; set; }
    public double? CieDeltaE { get; set; }
    public double? CieDeltaE00 { get; set; }
    public string? StandardName { get; set; }
    public string? StandardId { get; set; }

    public Guid? FolderOid { get; set; }

    public string? Status { get; set; }

    // When looking for a specific brand item, ignore all other params and return brand item if exists
    public Guid? BrandItemOid { get; set; }

    public Guid? BrandOid { get; set; }

    // Folder - Group
    public Guid? GroupOid { get; set; }

    /// <summary>
    /// Each date filter is a nullable bound, so either end of a window can be left open.
    /// </summary>
    public DateTime? ModificationDateAfter { get; set; }
    public DateTime? ModificationDateBefore { get; set; }

    public DateTime? CreationDateAfter { get; set; }
    public DateTime? CreationDateBefore { get; set; }
    
    /// <summary>
    /// PageSize and PageNumber are nullable, so paging is optional at this level.
    /// </summary>
    public int? PageSize { get; set; }
    
    public int? PageNumber { get; set; }
}

/*
 * Carries the filters for a colour quality job search. These cover names and ids, brand, sub-brand
 * and user-group identifiers, a SKU, the target's name and id, an optional CIELAB box, date
 * ranges, custom property filters and paging. Every filter except the two paging values may be
 * null, which lets a caller leave it unset.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Parameters;

public class ColorQualityJobSearchParameters
{
    /// <summary>
    /// Arguments are copied into read-only properties as given. Many adjacent parameters share the
    /// same type (string? or Guid?), so a positional caller that swaps two of them still compiles
    /// but filters on the wrong field.
    /// </summary>
    public ColorQualityJobSearchParameters(string? name, string? id, Guid? brandOid, Guid? subBrandOid, string? sku,
        string? targetName, string? targetId, Guid? userGroupOid,
        CieLabBoundingBox? labBoundaries, DateTime? creationDateStart, DateTime? creationDateEnd,
        DateTime? modificationDateStart, DateTime? modificationDateEnd, IList<PropertySearchParameter>? customProperties,
        int pageNumber, int pageSize)
    {
        this.Name = name;
        this.Id = id;
        this.BrandOid = brandOid;
        this.SubBrandOid = subBrandOid;
        this.Sku = sku;
        this.TargetName = targetName;
        this.TargetId = targetId;
        this.UserGroupOid = userGroupOid;
        this.LabBoundaries = labBoundaries;
        this.CreationDateStart = creationDateStart;
        this.CreationDateEnd = creationDateEnd;
        this.ModificationDateStart = modificationDateStart;
        this.ModificationDateEnd = modificationDateEnd;
        this.CustomProperties = customProperties;
        this.PageNumber = pageNumber;
        this.PageSize = pageSize;
    }

    public string? Name { get; }
    public string? Id { get; }
    public Guid? BrandOid { get; }
    public Guid? SubBrandOid { get; }
    public string? Sku { get; }
    public string? TargetName { get; }
    public string? TargetId { get; }
    public Guid? UserGroupOid { get; }
    /// <summary>
    /// When null, no colour-range filter is carried. When set, it supplies a min and max per L, a
    /// and b axis.
    /// </summary>
    public CieLabBoundingBox? LabBoundaries { get; }
    public DateTime? CreationDateStart { get; }
    public DateTime? CreationDateEnd { get; }
    public DateTime? ModificationDateStart { get; }
    public DateTime? ModificationDateEnd { get; }
    public IList<PropertySearchParameter>? CustomProperties { get; }
    public int PageNumber { get; }
    public int PageSize { get; }

    /// <summary>
    /// Unlike every other member, Status is settable after construction and is not a constructor
    /// argument, so it stays null unless a caller assigns it. It is also a string here, while the
    /// other search parameter types use int? for status.
    /// </summary>
    public string? Status { get; set; }
}

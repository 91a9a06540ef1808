/*
 * Groups a brand, one of its brand items with that item's standards, and a sub-brand into a single
 * response object whose parts can be replaced later.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

/// <summary>
/// The constructor takes the brand, then the item, then the sub-brand, which differs from the
/// property order, so positional callers must follow this sequence.
/// </summary>
public class BrandDetailsForColorHubResponseDpo(
    BrandResponseDpo brandResponseDpo, 
    BrandItemWithStandardsResponseDpo brandItem, 
    SubBrandResponseDpo subBrandResponseDpo
)
{
    public BrandItemWithStandardsResponseDpo BrandItem { get; set; } = brandItem;

    public BrandResponseDpo Brand { get; set; } = brandResponseDpo;

    public SubBrandResponseDpo SubBrand { get; set; } = subBrandResponseDpo;
}

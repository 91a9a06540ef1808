/*
 * Mutable holder for an image's Oid, its owning brand item's Oid, and its name, all nullable.
 */
namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class AddImageToBrandItemResponseDpo
{
    public Guid? Oid { set; get; }

    public Guid? BrandItemOid { set; get; }

    public string? Name { set; get; }
}

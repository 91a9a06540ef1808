/*
 * Immutable holder for B2BWs brand details: Oid, name, folder Oid, a brand flag and the brand
 * items, each set once from the primary constructor.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces.B2BWs;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades.B2BWs;

public class B2BWsAbstractBrandDetailsResponseDpo(Guid oid, string name, Guid folderOid, bool isBrand,
    IReadOnlyCollection<IB2BWsBrandItemResponseDto> brandItems) : IB2BWsAbstractBrandDetailsResponseDto
{
    public Guid Oid { get; } = oid;
    public string Name { get; } = name;
    public Guid FolderOid { get; } = folderOid;
    public bool IsBrand { get; } = isBrand;
    public IReadOnlyCollection<IB2BWsBrandItemResponseDto> BrandItems { get; } = brandItems;
}

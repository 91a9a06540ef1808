/*
 * Lighter brand response than the details variant. It adds sub-brands, plain brand item responses
 * and permissions to the basic brand fields, with no templates, standards or images.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class BrandOverviewResponseDpo(
    Guid oid,
    string id,
    string name,
    string description,
    string status,
    Guid? folderOid,
    DateTime createdAt,
    DateTime modifiedAt,
    IReadOnlyCollection<ICustomPropertyResponseDto> properties,
    IReadOnlyCollection<ISubBrandResponseDto> subBrands,
    IReadOnlyCollection<IBrandItemResponseDto> brandItems,
    IReadOnlyCollection<IBrandPermissionDto> brandPermissions
) : BrandResponseDpo(oid, id, name, description, status, folderOid, createdAt, modifiedAt, properties),
        IBrandOverviewResponseDto
{
    public IReadOnlyCollection<ISubBrandResponseDto> SubBrands { get; } = subBrands;
    /// <summary>
    /// The items here are IBrandItemResponseDto rather than detail DTOs, so they carry Oid sets
    /// instead of resolved templates and standards.
    /// </summary>
    public IReadOnlyCollection<IBrandItemResponseDto> BrandItems { get; } = brandItems;
    public IReadOnlyCollection<IBrandPermissionDto> BrandPermissions { get; } = brandPermissions;
}

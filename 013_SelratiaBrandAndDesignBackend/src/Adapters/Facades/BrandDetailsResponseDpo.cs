/*
 * Full brand response built on the basic brand fields. The nine base values go unchanged to
 * BrandResponseDpo, and this class adds six read-only collections: sub-brands, detailed brand
 * items, colour-quality job templates, standards, images and permissions.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

/// <summary>
/// Each collection argument is stored as passed, without copying. A mutable collection behind the
/// interface can still change later, and null is not rejected.
/// </summary>
public class BrandDetailsResponseDpo(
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
    IReadOnlyCollection<IBrandItemDetailsResponseDto> brandItems,
    IReadOnlyCollection<IColorQualityTemplateResponseDto> cqJobTemplates,
    IReadOnlyCollection<IStandardResponseDto> standards,
    IReadOnlyCollection<IImageResponseDto> images,
    IReadOnlyCollection<IBrandPermissionDto> brandPermissions
) : BrandResponseDpo(oid, id, name, description, status, folderOid, createdAt, modifiedAt, properties),
    IBrandDetailsResponseDto
{
    /// <summary>
    /// The getter-only properties are set once from the primary constructor parameters and have no
    /// setter afterwards.
    /// </summary>
    public IReadOnlyCollection<ISubBrandResponseDto> SubBrands { get; } = subBrands;
    public IReadOnlyCollection<IBrandItemDetailsResponseDto> BrandItems { get; } = brandItems;
    public IReadOnlyCollection<IColorQualityTemplateResponseDto> CqJobTemplates { get; } = cqJobTemplates;
    public IReadOnlyCollection<IStandardResponseDto> Standards { get; } = standards;
    public IReadOnlyCollection<IImageResponseDto> Images { get; } = images;
    public IReadOnlyCollection<IBrandPermissionDto> BrandPermissions { get; } = brandPermissions;
}

/*
 * Detailed brand item response that adds the item's colour-quality job templates, standards and
 * images to the inherited item fields.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

/// <summary>
/// The parameter order here puts properties before rootBrandOid, while the base call swaps them
/// back into base order and passes brandOid as the base's directBrandOid. Keep this mapping aligned
/// if either signature changes.
/// </summary>
public class BrandItemDetailsResponseDpo(
    Guid oid,
    string id,
    string name,
    string description,
    string status,
    Guid brandOid,
    DateTime createdAt,
    ISet<Guid> cqJobTemplateOids,
    ISet<Guid> standardOids,
    IReadOnlyCollection<ICustomPropertyResponseDto> properties,
    Guid rootBrandOid,
    IReadOnlyCollection<IColorQualityTemplateResponseDto> cqJobTemplates,
    IReadOnlyCollection<IStandardResponseDto> standards,
    IReadOnlyCollection<IImageResponseDto> images
) : BrandItemResponseDpo(
        oid, id, name, description, status, brandOid,
        createdAt, cqJobTemplateOids, standardOids, rootBrandOid, properties),
    IBrandItemDetailsResponseDto
{
    public IReadOnlyCollection<IColorQualityTemplateResponseDto> CqJobTemplates { get; } = cqJobTemplates;
    public IReadOnlyCollection<IStandardResponseDto> Standards { get; } = standards;
    public IReadOnlyCollection<IImageResponseDto> Images { get; } = images;
}

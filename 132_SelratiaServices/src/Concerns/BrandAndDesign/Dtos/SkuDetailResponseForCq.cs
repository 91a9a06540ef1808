/*
 * Brand-item response for colour-quality use. It hands the item fields to BrandItemResponseDto,
 * casting the properties to their concrete type on the way, and adds the item's images for
 * colour-quality jobs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class SkuDetailResponseForCq : BrandItemResponseDto, IBrandItemDetailsResponseForCqDto
{
    /// <summary>
    /// Parameters arrive in a different order from the base: createdAt and rootBrandOid are moved
    /// into the base's positions in the call below.
    /// </summary>
    public SkuDetailResponseForCq(Guid oid, string id, string name, string description, string status,
        Guid directBrandOid, DateTime createdAt, ISet<Guid> cqJobTemplateOids, ISet<Guid> standardOids,
        Guid rootBrandOid, IReadOnlyCollection<ICustomPropertyResponseDto> properties,
        IList<IBrandItemImageDetailsForCqDto> images) : base(oid, id, name, description, status, directBrandOid,
        rootBrandOid, cqJobTemplateOids, createdAt, standardOids, properties.Select(p => (CustomPropertyResponseDto)p))
    {
        // Stored as passed, with no null check and no copy.
        Images = images;
    }

    [JsonConverter(typeof(ConcreteConverter<SkuImageDetailsForCqDto[]>))]
    public IList<IBrandItemImageDetailsForCqDto> Images { get; }
}

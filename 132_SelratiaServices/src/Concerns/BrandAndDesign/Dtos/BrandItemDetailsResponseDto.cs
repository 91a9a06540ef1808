/*
 * Detailed brand-item response. It adds templates, standards and images to the fields that
 * BrandItemResponseDto stores, and each added collection carries a ConcreteConverter attribute for
 * its concrete DTO array type.
 */
using System;
using System.Collections.Generic;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class BrandItemDetailsResponseDto : BrandItemResponseDto, IBrandItemDetailsResponseDto
{
    public BrandItemDetailsResponseDto(Guid oid, string id, string name, string description, string status,
        Guid directParentBrandOid, Guid rootBrandOid, ISet<Guid> cqJobTemplateOids, DateTime createdAt,
        ISet<Guid> standardOids, IReadOnlyCollection<IColorQualityTemplateResponseDto> cqJobTemplates, IReadOnlyCollection<IStandardResponseDto> standards,
        IReadOnlyCollection<IImageResponseDto> images, IEnumerable<CustomPropertyResponseDto> properties) : base(oid,
        id, name, description, status, directParentBrandOid, rootBrandOid, cqJobTemplateOids, createdAt, standardOids,
        properties)
    {
        // Unlike the base Properties, these three are stored as passed, with no null check and no
        // copy. A null argument stays null, and later changes to a mutable source collection show
        // through.
        CqJobTemplates = cqJobTemplates;
        Standards = standards;
        Images = images;
    }

    [JsonConverter(typeof(ConcreteConverter<ColorQualityTemplateResponseDto[]>))]
    public IReadOnlyCollection<IColorQualityTemplateResponseDto> CqJobTemplates { get; }

    [JsonConverter(typeof(ConcreteConverter<StandardResponseDto[]>))]
    public IReadOnlyCollection<IStandardResponseDto> Standards { get; }

    [JsonConverter(typeof(ConcreteConverter<ImageResponseDto[]>))]
    public IReadOnlyCollection<IImageResponseDto> Images { get; }
}

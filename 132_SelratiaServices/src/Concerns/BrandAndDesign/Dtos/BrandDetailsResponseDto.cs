/*
 * Detailed brand response. It hands the scalar fields and custom properties to BrandResponseDto
 * and adds collections of sub-brands, brand items, colour-quality templates, standards, images and
 * permissions, plus an edit flag. Every collection is copied into a new list, and a null argument
 * becomes an empty collection. Each interface-typed collection carries a ConcreteConverter
 * attribute tied to its matching concrete DTO array type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain;
using Selratia.Services.Interfaces;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class BrandDetailsResponseDto : BrandResponseDto, IBrandDetailsResponseDto
{
    /// <summary>
    /// The properties argument goes on to the base constructor, which applies the same
    /// null-to-empty copy.
    /// </summary>
    public BrandDetailsResponseDto(Guid oid, string id, string name, string description, string status, Guid folderOid,
        DateTime createdAt, DateTime modifiedAt, IEnumerable<SubBrandResponseDto> subBrands,
        IEnumerable<BrandItemDetailsResponseDto> brandItems, IEnumerable<ColorQualityTemplateResponseDto> cqJobTemplates,
        IEnumerable<StandardResponseDto> standards,
        IEnumerable<ImageResponseDto> images, IEnumerable<CustomPropertyResponseDto> properties,
        IEnumerable<BrandPermissionDto> brandPermissions, bool isEditAllowed) : base(
        oid, id, name, description, status, folderOid, createdAt, modifiedAt, properties)
    {
        IsEditAllowed = isEditAllowed;
        // ToList makes a copy, so later changes to the caller's sequence do not show here. A null
        // argument gives an empty list, so none of these properties is ever null.
        SubBrands = subBrands?.ToList() ?? [];
        BrandItems = brandItems?.ToList() ?? [];
        CqJobTemplates = cqJobTemplates?.ToList() ?? [];
        Standards = standards?.ToList() ?? [];
        Images = images?.ToList() ?? [];
        BrandPermissions = brandPermissions?.ToList() ?? [];
    }

    [JsonConverter(typeof(ConcreteConverter<SubBrandResponseDto[]>))]
    public IReadOnlyCollection<ISubBrandResponseDto> SubBrands { get; }

    [JsonConverter(typeof(ConcreteConverter<BrandItemDetailsResponseDto[]>))]
    public IReadOnlyCollection<IBrandItemDetailsResponseDto> BrandItems { get; }

    [JsonConverter(typeof(ConcreteConverter<ColorQualityTemplateResponseDto[]>))]
    public IReadOnlyCollection<IColorQualityTemplateResponseDto> CqJobTemplates { get; }

    [JsonConverter(typeof(ConcreteConverter<StandardResponseDto[]>))]
    public IReadOnlyCollection<IStandardResponseDto> Standards { get; }

    [JsonConverter(typeof(ConcreteConverter<ImageResponseDto[]>))]
    public IReadOnlyCollection<IImageResponseDto> Images { get; }

    /// <summary>
    /// This converter names the concrete array type, like its neighbours.
    /// </summary>
    [JsonConverter(typeof(ConcreteConverter<BrandPermissionDto[]>))]
    public IReadOnlyCollection<IBrandPermissionDto> BrandPermissions { get; }

    /// <summary>
    /// Stored exactly as passed. The class computes nothing from BrandPermissions to derive it.
    /// </summary>
    public bool IsEditAllowed { get; }
}

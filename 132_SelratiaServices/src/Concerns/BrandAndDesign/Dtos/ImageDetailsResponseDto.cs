/*
 * Image response that adds standard points to ImageResponseDto, with a ConcreteConverter attribute
 * for StandardPointResponseDto arrays.
 */
using System;
using System.Collections.Generic;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class ImageDetailsResponseDto : ImageResponseDto, IImageDetailsResponseDto
{
    /// <summary>
    /// skuOid is passed on as the base's brandItemOid, so BrandItemOid carries it.
    /// </summary>
    public ImageDetailsResponseDto(Guid oid, Guid skuOid, string name,
        IReadOnlyCollection<IStandardPointResponseDto> standardPoints)
        : base(oid, skuOid, name) =>
        StandardPoints = standardPoints;

    [JsonConverter(typeof(ConcreteConverter<StandardPointResponseDto[]>))]
    public IReadOnlyCollection<IStandardPointResponseDto> StandardPoints { get; }
}

/*
 * Immutable object holding one brand item image's raw bytes, size, image type and standard points;
 * the constructor fills get-only properties. The standard points carry a ConcreteConverter
 * attribute naming the concrete list type behind the interface-typed list.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Shared;
using Selratia.Domain;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

/// <summary>
/// A brand item image with its content and standard points, as needed to build colour quality jobs.
/// </summary>
public class SkuImageDetailsForCqDto : IBrandItemImageDetailsForCqDto
{
    public SkuImageDetailsForCqDto(byte[] imageData, int width, int height, BrandItemImageTypeDtoEnum imageType,
        IEnumerable<StandardPointsDetailsResponseDto> standardPoints)
    {
        // The byte array is kept as passed, so later changes by the caller show through.
        ImageData = imageData;
        Width = width;
        Height = height;
        ImageType = imageType;
        // ToList with the interface type builds the list of interfaces this property requires;
        // null gives an empty list.
        StandardPoints = standardPoints?.ToList<IStandardPointsDetailsResponseDto>() ?? [];
    }

    public byte[] ImageData { get; }
    public int Width { get; }
    public int Height { get; }
    public BrandItemImageTypeDtoEnum ImageType { get; }

    [JsonConverter(typeof(ConcreteConverter<List<StandardPointsDetailsResponseDto>>))]
    public List<IStandardPointsDetailsResponseDto> StandardPoints { get; }
}

/*
 * Carries one brand item image for colour-quality use: raw image bytes, width, height, image type,
 * and its sets of standard points.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class BrandItemImageDetailsForCqDpo(
    byte[] imageData, 
    int width, 
    int height, 
    BrandItemImageTypeDtoEnum imageType,
    List<IStandardPointsDetailsResponseDto> standardPoints) : IBrandItemImageDetailsForCqDto
{
    /// <summary>
    /// The byte array is the caller's array, not a copy, so writes to it elsewhere change this
    /// image's data.
    /// </summary>
    public byte[] ImageData { get; } = imageData;
    public int Width { get; } = width;
    public int Height { get; } = height;
    public BrandItemImageTypeDtoEnum ImageType { get; } = imageType;
    public List<IStandardPointsDetailsResponseDto> StandardPoints { get; } = standardPoints;
}

using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

namespace Selratia.ColorHub.Abstractions.Dtos.FastTrack;

/// <summary>
/// DTO containing the shade and recipe data.
/// </summary>
public class FastTrackRecipeAndShadeRequestDto(
    Guid productId,
    Guid collectionId,
    List<FastTrackRecipeAndShadeRequestItemDto> items)
{
    /// <summary>Gets or sets the unique identifier for the product.</summary>
    public Guid ProductId { get; set; } = productId;

    /// <summary>Gets or sets the unique identifier for the collection.</summary>
    public Guid CollectionId { get; set; } = collectionId;

    /// <summary>Gets or sets the list of items containing shade and recipe data.</summary>
    public List<FastTrackRecipeAndShadeRequestItemDto> Items { get; set; } = items;
}

/// <summary>
/// Shade is nullable, so an item can carry a recipe with no shade; Recipe is always expected.
/// </summary>
public class FastTrackRecipeAndShadeRequestItemDto(FromColibriColorDto? shade, FromColibriRecipeDto recipe)
{
    /// <summary>
    /// Gets or sets the shade details.
    /// </summary>
    /// <value>An instance of <see cref="FromColibriColorDto"/> containing color information including RGB values, 
    /// spectral data, color coordinates, and measurement details.</value>
    public FromColibriColorDto? Shade { get; set; } = shade;

    /// <summary>
    /// Gets or sets the recipe details.
    /// </summary>
    /// <value>An instance of <see cref="FromColibriRecipeDto"/> containing recipe information including components, 
    /// colors, spectral data, and quality metrics.</value>
    public FromColibriRecipeDto Recipe { get; set; } = recipe;
}

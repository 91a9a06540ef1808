/*
 * Describes a recipe by SKU, source name and id, and recipe id, along with its components and
 * named properties, optional contrast and opacity, and a sequence number.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosRecipeDto
{
    /// <summary>
    /// With these defaults, an instance from the parameterless constructor has empty strings,
    /// Guid.Empty ids and empty lists, never null.
    /// </summary>
    public string Sku { get; set; } = string.Empty;

    public string SourceName { get; set; } = string.Empty;

    public Guid SourceId { get; set; } = Guid.Empty;
    public Guid RecipeId { get; set; } = Guid.Empty;
    public IList<PosRecipeComponentDto> RecipeComponents { get; set; } = new List<PosRecipeComponentDto>();
    public IList<PosRecipePropertyDto> Properties { get; set; } = new List<PosRecipePropertyDto>();

    public PosRecipeDto()
    {
    }

    /// <summary>
    /// The component and property arrays are stored directly in the IList properties. The resulting
    /// lists have a fixed size, so calling Add or Remove on them throws NotSupportedException.
    /// </summary>
    public PosRecipeDto(string sku, PosRecipeComponentDto[] recipeComponents, string sourceName, double? contrast, double? opacity, Guid recipeId, int sequenceNumber, PosRecipePropertyDto[] properties, Guid sourceId)
    {
        Sku = sku;
        RecipeComponents = recipeComponents;
        SourceName = sourceName;
        Contrast = contrast;
        Opacity = opacity;
        RecipeId = recipeId;
        SequenceNumber = sequenceNumber;
        Properties = properties;
        SourceId = sourceId;
    }

    public double? Contrast { get; set; }

    public double? Opacity { get; set; }

    public int SequenceNumber { get; set; }
}

/*
 * Links a recipe, a product and a target color by their Guid ids.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class ColorAssignmentDto
{
    public ColorAssignmentDto(Guid recipeId, Guid productId, Guid targetColorId)
    {
        RecipeId = recipeId;
        ProductId = productId;
        TargetColorId = targetColorId;
    }

    /// <summary>
    /// The parameterless form sets all three ids to Guid.Empty, the same value a Guid field gets by
    /// default.
    /// </summary>
    public ColorAssignmentDto()
    {
        RecipeId = Guid.Empty;
        ProductId = Guid.Empty;
        TargetColorId = Guid.Empty;
    }

    public Guid RecipeId { get; set; }
    public Guid ProductId { get; set; }
    public Guid TargetColorId { get; set; }
}

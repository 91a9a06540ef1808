/*
 * Holds nullable string ids linking a color to a recipe, recipe source and product.
 */
namespace Selratia.ColorHub.Controllers.RestControllers;

public class ColorAssignmentDto
{
    public string? ColorId { get; set; }
    public string? RecipeId { get; set; }
    public string? RecipeSourceId { get; set; }
    public string? ProductId { get; set; }
}

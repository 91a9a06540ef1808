/*
 * Carries the four string identifiers of a closed assignment to delete; they are set only through
 * the constructor and are neither validated nor parsed here.
 */
namespace Selratia.ColorHub.Controllers.RestControllers;

public class ClosedAssignmentDeleteDto
{
    public ClosedAssignmentDeleteDto(string shadeId, string colorId, string recipeId, string productId)
    {
        this.ShadeId = shadeId;
        this.ColorId = colorId;
        this.RecipeId = recipeId;
        this.ProductId = productId;
    }

    public string ShadeId { get; }
    public string ColorId { get; }
    public string RecipeId { get; }
    public string ProductId { get; }
}

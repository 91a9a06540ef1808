using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class ClosedAssignmentService(
    IColorAssignmentService colorAssignmentService,
    IColorService colorService,
    IRecipeService recipeService,
    IShadeService shadeService) : IClosedAssignmentService
{
    /// <summary>
    /// Delete all entries of the proto-row, clean up unused objects.
    ///
    /// A proto-row or entry is the row displayed on the AssignAndMapShadesTable.razor.cs
    /// Consisting of the Color, Recipe (Pool Recipe), product and any mapped shades
    /// </summary>
    /// <param name="colorId">Color Id</param>
    /// <param name="productId">Product Id</param>
    /// <param name="recipeId">Recipe Id</param>
    /// <param name="shadeId">Shade Id</param>
    public async Task DeleteEntryAndPropagate(Guid colorId, Guid productId, Guid recipeId, Guid shadeId)
    {
        // Order matters: the shade goes first, then the recipe is unassigned from the product
        // before the pool recipe is deleted, and the color is removed last, only when nothing else
        // still assigns it.
        await shadeService.DeleteShades(new List<Guid> {shadeId});
        await colorAssignmentService.UnAssignRecipes(productId, new Dictionary<Guid, Guid> {{colorId, recipeId}});
        await recipeService.DeletePoolRecipe(new List<Guid> {recipeId});
        await colorService.DeleteColorsIfNotAssigned(new List<Guid> {colorId});
    }
}

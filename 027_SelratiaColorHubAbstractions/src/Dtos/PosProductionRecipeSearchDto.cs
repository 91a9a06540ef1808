/*
 * Looks up a production recipe by recipe id, source name and SKU, all set at construction and
 * editable afterwards.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosProductionRecipeSearchDto(Guid recipeId, string sourceName, string sku)
{
    public Guid RecipeId { get; set; } = recipeId;
    public string SourceName { get; set; } = sourceName;
    public string Sku { get; set; } = sku;
}

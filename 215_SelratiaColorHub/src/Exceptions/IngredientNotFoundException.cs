/*
 * Not-found error that names the ingredient by both source id and SKU in its message.
 */
namespace Selratia.ColorHub.Exceptions;

public class IngredientNotFoundException : NotFoundException
{
    public IngredientNotFoundException(Guid ingredientSourceId, string sku) : base($"Could not find ingredient with source OID '{ingredientSourceId}' / SKU '{sku}'.")
    {
    }
}

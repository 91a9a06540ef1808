/*
 * Bad-request error for a recipe that could not be mapped, keeping the cause as the inner
 * exception.
 */
namespace Selratia.ColorHub.Exceptions;

public class RecipeCreationException : BadRequestException
{
    public RecipeCreationException(string sourceName, string sku, Exception e) : base($"Could not map recipe with name '{sourceName}' / SKU '{sku}'.", e)
    {
    }
}

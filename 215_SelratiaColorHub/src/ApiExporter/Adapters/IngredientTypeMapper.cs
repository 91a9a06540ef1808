/*
 * Converts ingredient types to and from the enum-name strings used by the API.
 */
using Selratia.ColorHub.Domain.IngredientAggregate;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class IngredientTypeMapper
{
    public static string GetPosIngredientTypeString(IngredientTypeEnum ingredientType)
    {
        return ingredientType.ToString();
    }
    
    /// <summary>
    /// Returns false and the default enum value when the string matches no member name.
    /// </summary>
    public static bool TryGetPosIngredientTypeEnum(string ingredientTypeString, out IngredientTypeEnum ingredientType)
    {
        return Enum.TryParse(ingredientTypeString, out ingredientType);
    }
}

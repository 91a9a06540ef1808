using Selratia.Domain.DbEntities.ColorantSetAggregate;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Domain.Tuples;

/// <summary>
/// This is for optimized access for ProductCodes from IngredientOids
/// </summary>
public class ProductCodeMap
{
    /// <summary>
    /// Key is the ingredient Oid. A repeated Oid in the set makes Add throw ArgumentException.
    /// </summary>
    private readonly Dictionary<Guid, string> productCodeDictionary = new Dictionary<Guid, string>();
    
    public ProductCodeMap(ColorantSet colorantSet)
    {
        // Entries that are null, or whose Ingredient is null, are skipped, so FromOid returns null
        // for them.
        foreach (ColorantSet_Ingredient? colorantSetIngredient in colorantSet.ColorantSetIngredient)
        {
            if (colorantSetIngredient?.Ingredient != null)
            {
                productCodeDictionary.Add(colorantSetIngredient.IngredientOid, colorantSetIngredient.Ingredient.ProductCode);
            }
        }
    }

    
    /// <summary>
    /// returns the product code if Oid exists and null if Oid doesn't exist
    /// </summary>
    /// <param name="ingredientOid"></param>
    public string? FromOid(Guid ingredientOid)
    {
        if (productCodeDictionary.TryGetValue(ingredientOid, out string? productCode))
        {
            return productCode;
        }

        return null;
    }
}

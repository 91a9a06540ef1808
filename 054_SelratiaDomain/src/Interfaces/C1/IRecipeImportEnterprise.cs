/*
 * Imports a recipe by name and returns its dispensed ingredients through two out dictionaries, one
 * keyed by ID and one by name.
 */
using System.Collections.Generic;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.C1
{
    public interface IRecipeImportEnterprise
    {
        void ImportRecipe(out Dictionary<string, DispensedIngredient> ingredientsById,
            out Dictionary<string, DispensedIngredient> ingredientsByName, string recipeName);
    }
}

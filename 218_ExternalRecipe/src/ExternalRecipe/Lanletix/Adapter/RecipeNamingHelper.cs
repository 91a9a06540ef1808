/*
 * Splits and joins Lanletix recipe numbers around a '.' before the extension, and builds unique
 * names as order number, underscore, recipe number.
 */
using System;

namespace ExternalRecipe.Lanletix.Adapter
{
    internal static class RecipeNamingHelper
    {
        private const char RecipeSeparator = '.';
        private const char UniqueNameSepartor = '_';

        internal static string GetUniqueLanletixName(string auftragsnummer, string recipeNrWithExtension)
        {
            // E.g. "A1" and "R1.02" give "A1_R1.02".
            return string.Concat(auftragsnummer ,UniqueNameSepartor, recipeNrWithExtension);
        }

        internal static string GetUniqueLanletixName(string auftragsnummer, string recipeNrWithoutExtension, string recipeExtension)
        {
            // Rebuilds the dotted number first, so ("A1", "R1", "02") also yields "A1_R1.02".
            return GetUniqueLanletixName(auftragsnummer, $"{recipeNrWithoutExtension}{RecipeSeparator}{recipeExtension}");
        }

        internal static string GetExtension(string recipeNrWithExtension)
        {
            var recipeNumberStringParts = recipeNrWithExtension.Split(RecipeSeparator);
            var extension = string.Empty;

            // Takes the text after the last dot; without a dot the result is empty.
            if (recipeNumberStringParts.Length > 1)
            {
                extension = recipeNumberStringParts[recipeNumberStringParts.Length - 1];
            }
            return extension;
        }

        internal static string GetRecipeWithoutExtension(string recipeNrWithExtension)
        {
            var recipeNumberStringParts = recipeNrWithExtension.Split(RecipeSeparator);
            var recipe = string.Empty;
            // Concatenates every part except the last without reinserting dots: "R1.02" gives
            // "R1", and a value without a dot gives an empty string.
            for (int i = 0; i < recipeNumberStringParts.Length - 1; i++)
            {
                recipe += recipeNumberStringParts[i];
            }
            return recipe;
        }

        internal static string GetFullRecipeNumber(string rezeptnummer, string extension)
        {
            // For single-dot numbers this reverses GetRecipeWithoutExtension and GetExtension.
            return $"{rezeptnummer}{RecipeSeparator}{extension}";
        }
    }
}

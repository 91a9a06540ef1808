/*
 * Bundles three lookups keyed by recipe Guid for an export. One lookup pairs two strings and two
 * pair an int with a string. The constructor passes each dictionary to Check.ArgumentNullCheck
 * before storing it.
 */
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.ImportExport.Largo
{
    public class LargoExportParameter
    {
        public LargoExportParameter(Dictionary<Guid, Tuple<string, string>> recipeProductSubProductDictionary, Dictionary<Guid, Tuple<int, string>> recipeProductIdDictionary, Dictionary<Guid, Tuple<int, string>> recipeAliasIdDictionary)
        {
            // All three are checked before any is assigned.
            Check.ArgumentNullCheck(recipeProductSubProductDictionary, nameof(recipeProductSubProductDictionary), ".ctor");
            Check.ArgumentNullCheck(recipeProductIdDictionary, nameof(recipeProductIdDictionary), ".ctor");
            Check.ArgumentNullCheck(recipeAliasIdDictionary, nameof(recipeAliasIdDictionary), ".ctor");

            RecipeProductSubProductDictionary = recipeProductSubProductDictionary;
            RecipeProductIdDictionary = recipeProductIdDictionary;
            RecipeAliasIdDictionary = recipeAliasIdDictionary;

        }

        /// <summary>
        /// The properties are getter-only, but they hold the caller's dictionary objects, so
        /// entries changed through those references show up here.
        /// </summary>
        public Dictionary<Guid, Tuple<string, string>> RecipeProductSubProductDictionary { get; }
        public Dictionary<Guid, Tuple<int, string>> RecipeProductIdDictionary { get; }
        public Dictionary<Guid, Tuple<int, string>> RecipeAliasIdDictionary { get; }
    }
}

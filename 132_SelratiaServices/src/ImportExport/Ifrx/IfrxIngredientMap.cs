/*
 * Builds lookup tables over a colorant set's ingredients so that imported references can be
 * resolved to Ingredient entities. The constructor fills four dictionaries: three keyed by
 * whitespace-stripped, lower-cased product code, trade name and name, and one keyed by ingredient
 * Oid. Find matches text against these, and FromOid looks up by Oid.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Exceptions;
using System.Linq;
using Selratia.Framework.StringUtils;

namespace Selratia.Services.ImportExport.Ifrx
{
    public class IfrxIngredientMap
    {
        private readonly Dictionary<string, Ingredient> productCodeDictionary = new Dictionary<string, Ingredient>();
        private readonly Dictionary<string, Ingredient> displayNameDictionary = new Dictionary<string, Ingredient>();
        private readonly Dictionary<string, Ingredient> ingredientNameDictionary = new Dictionary<string, Ingredient>();
        private readonly Dictionary<Guid, Ingredient> guidDictionary = new Dictionary<Guid, Ingredient>();

        public IfrxIngredientMap(ColorantSet colorantSet)
        {
            // Only ingredients whose Approved is explicitly false are skipped; a null Approved
            // value counts as approved.
            foreach (ColorantSet_Ingredient csi in colorantSet.ColorantSetIngredient.Where(i => i.Ingredient.Approved != false))
            {
                Ingredient p = csi?.Ingredient;
                // Dictionary.Add throws ArgumentException when a key already exists, so any two
                // ingredients that share a normalized key or an Oid abort the whole map. The
                // InvalidOperationException for a null ingredient is not caught here and
                // propagates unchanged.
                try
                {
                    if (p == null)
                    {
                        throw new InvalidOperationException(
                            $"Ingredient ({csi?.IngredientOid ?? Guid.Empty}) is null!");
                    }

                    if (!string.IsNullOrEmpty(p.ProductCode))
                    {
                        // For example, the product code " AB 12" is stored under the key "ab12".
                        string normalizedProductCode =
                            StringHelper.RemoveWhitespaces(p.ProductCode).ToLowerInvariant();
                        productCodeDictionary.Add(normalizedProductCode, p);
                    }

                    if (!string.IsNullOrEmpty(p.TradeName))
                    {
                        string normalizedDisplayName = StringHelper.RemoveWhitespaces(p.TradeName).ToLowerInvariant();
                        displayNameDictionary.Add(normalizedDisplayName, p);
                    }

                    if (!string.IsNullOrEmpty(p.Name))
                    {
                        string normalizedName = StringHelper.RemoveWhitespaces(p.Name).ToLowerInvariant();
                        ingredientNameDictionary.Add(normalizedName, p);
                    }

                    guidDictionary.Add(csi.IngredientOid, p);
                }
                catch (ArgumentException e)
                {
                    throw new IfrxImportException(
                        $"Duplicate ingredient identifier for '{p?.Name ?? ""}'|'{p?.TradeName ?? ""}''{p?.ProductCode ?? ""}' ({p?.Oid ?? Guid.Empty}).",
                        e);
                }
            }
        }

        public Ingredient Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // The query is not normalized, so exact hits need text that is already stripped of
            // whitespace and lower-cased. Product code is checked first, then trade name, then
            // name.
            if (productCodeDictionary.TryGetValue(name, out Ingredient ingredient))
            {
                return ingredient;
            }

            if (displayNameDictionary.TryGetValue(name, out ingredient))
            {
                return ingredient;
            }

            if (ingredientNameDictionary.TryGetValue(name, out ingredient))
            {
                return ingredient;
            }

            // As a fallback, only product codes contained in the query are ranked. Because each
            // one is a substring, its Levenshtein distance equals the length difference. For
            // "xab12y", the code "ab12" scores 2 and "b12" scores 3, so the longest contained code
            // wins. On equal scores the first code enumerated is kept, and the method returns null
            // when no code is contained.
            int bestRanking = int.MaxValue;
            Ingredient bestMatch = null;
            foreach (KeyValuePair<string, Ingredient> kvp in productCodeDictionary)
            {
                string productCode = kvp.Key;
                if (name.Contains(productCode))
                {
                    int ranking = LevenshteinDistance.Distance(productCode, name);
                    if (ranking < bestRanking)
                    {
                        bestRanking = ranking;
                        bestMatch = kvp.Value;
                    }
                }
            }

            return bestMatch;
        }

        /// <summary>
        /// An unknown Oid yields null rather than an exception.
        /// </summary>
        public Ingredient FromOid(Guid ingredientOid)
        {
            if (guidDictionary.TryGetValue(ingredientOid, out Ingredient ingredient))
            {
                return ingredient;
            }

            return null;
        }
    }
}

/*
 * Looks up Ingredient objects from a fixed collection by source id, falling back to SKU. The
 * constructor builds one dictionary per key, and when several ingredients share a key, the first
 * one in the collection wins. Lookups throw IngredientNotFoundException instead of returning null.
 */
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Selratia.ColorHub.Tuples
{
    public class IngredientMap
    {
        private readonly Dictionary<string, Ingredient> skuMap = new();
        private readonly Dictionary<Guid, Ingredient> sourceOidMap = new();

        private readonly ICollection<Ingredient> allIngredients;

        public IngredientMap(ICollection<Ingredient> ingredients)
        {
            this.allIngredients = ingredients;

            foreach (var ingredient in ingredients)
            {
                if (!this.sourceOidMap.ContainsKey(ingredient.SourceId))
                    this.sourceOidMap.Add(ingredient.SourceId, ingredient);
            }

            // Every ingredient must have a non-null Sku, since Dictionary rejects null keys.
            foreach (var ingredient in ingredients)
            {
                if (!this.skuMap.ContainsKey(ingredient.Sku))
                    this.skuMap.Add(ingredient.Sku, ingredient);
            }
        }

        /// <summary>
        /// ToArray copies the items, so changing the result cannot add to or remove from the map's
        /// collection.
        /// </summary>
        internal IList<Ingredient> GetIngredients()
        {
            return this.allIngredients.ToArray();
        }

        /// <summary>
        /// Looks up by source id only, for callers that carry no SKU.
        /// </summary>
        public Ingredient Get(Guid ingredientSourceId)
        {
            if (this.sourceOidMap.TryGetValue(ingredientSourceId, out Ingredient ingredient))
                return ingredient;

            throw new IngredientNotFoundException(ingredientSourceId, string.Empty);
        }

        /// <summary>
        /// Source id takes priority: if the id matches one ingredient and the SKU matches another,
        /// the one found by id is returned. The SKU is checked only when the id finds nothing.
        /// </summary>
        public Ingredient Get(Guid ingredientSourceId, string sku)
        {
            if (this.sourceOidMap.TryGetValue(ingredientSourceId, out Ingredient ingredient))
                return ingredient;

            if (this.skuMap.TryGetValue(sku, out ingredient))
                return ingredient;

            throw new IngredientNotFoundException(ingredientSourceId, sku);
        }
    }
}

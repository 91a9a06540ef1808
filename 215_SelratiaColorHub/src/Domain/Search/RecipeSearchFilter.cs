/*
 * Bundles recipe skus, product ids and recipe ids as recipe search criteria; the constructor keeps
 * the caller's list references, and nothing rejects null or empty lists.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.Search
{
    public class RecipeSearchFilter
    {

        public RecipeSearchFilter( IList<string> recipeSkus, IList<Guid> productIds, IList<Guid> recipeIds)
        {
            RecipeSkus = recipeSkus;
            ProductIds = productIds;
            RecipeIds = recipeIds;
        }

        public IList<string> RecipeSkus { get; }
        public IList<Guid> ProductIds { get; }
        public IList<Guid> RecipeIds { get; }
    }
}

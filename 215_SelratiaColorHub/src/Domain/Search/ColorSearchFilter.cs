/*
 * Holds recipe and shade criteria for a color search, each given both by sku and by id, as four
 * lists.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.Search
{
    public class ColorSearchFilter
    {

        /// <summary>
        /// Stores the given list references without copying or null checks, so later changes to a
        /// caller's list show through.
        /// </summary>
        public ColorSearchFilter( IList<string> recipeSkus, IList<Guid> recipeIds, IList<string> shadeSkus, IList<Guid> shadeIds)
        {
            RecipeSkus = recipeSkus;
            RecipeIds = recipeIds;
            ShadeSkus = shadeSkus;
            ShadeIds = shadeIds;
        }

        public IList<string> RecipeSkus { get; }
        public IList<Guid> RecipeIds { get; }
        public IList<string> ShadeSkus { get; }
        public IList<Guid> ShadeIds { get; }
    }
}

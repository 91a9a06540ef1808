/*
 * Holds shade search criteria: recipe ids, shade skus and color ids as read-only collections, plus
 * a shade name and a custom property value.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.Search
{
    public class ShadeSearchFilter
    {
        /// <summary>
        /// Assigns each argument as given; the read-only interface stops changes through this
        /// filter but not through the caller's own reference.
        /// </summary>
        public ShadeSearchFilter( IReadOnlyCollection<Guid> recipeIds, IReadOnlyCollection<string> shadeSkus, IReadOnlyCollection<Guid> colorIds, string shadeName, string customPropertyValue)
        {
            RecipeIds = recipeIds;
            ShadeSkus = shadeSkus;
            ColorIds = colorIds;
            ShadeName = shadeName;
            CustomPropertyValue = customPropertyValue;
        }

        public IReadOnlyCollection<Guid> RecipeIds { get; }
        public IReadOnlyCollection<string> ShadeSkus { get; }
        public IReadOnlyCollection<Guid> ColorIds { get; }
        public string ShadeName { get; }
        public string CustomPropertyValue { get; }
    }
}

/*
 * Carries product search criteria: a read-only collection of recipe skus and a name, stored as
 * given without checks.
 */
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.Search
{
    public class ProductSearchFilter
    {
        public ProductSearchFilter(IReadOnlyCollection<string> recipeSkus, string name)
        {
            RecipeSkus = recipeSkus;
            Name = name;
        }

        public IReadOnlyCollection<string> RecipeSkus { get; }
        public string Name { get; }
    }
}

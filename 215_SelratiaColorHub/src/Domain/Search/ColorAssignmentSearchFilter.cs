/*
 * Wraps a list of recipe ids as a search filter; the list reference is stored as given.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.Search
{
    public class ColorAssignmentSearchFilter
    {
        public ColorAssignmentSearchFilter(IList<Guid> recipeIds)
        {
            RecipeIds = recipeIds;
        }

        public IList<Guid> RecipeIds { get; }
    }
}

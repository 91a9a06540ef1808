/*
 * Filters ingredient user-group prices by user-group keys and ingredient keys. Each single-key
 * method wraps its key in a one-element array and calls the matching sequence method. Only the
 * sequence method creates the set on first use, and it merges with UnionWith.
 */
using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class IngredientUserGroupPriceFilterSet : FilterSet
    {
        private HashSet<Guid> colibriUserGroupOids;
        private HashSet<Guid> ingredientOids;

        [ModelPropertyAttribute(PropertyAlias = "UsGrOi")]
        public HashSet<Guid> ColibriUserGroupOids
        {
            get => colibriUserGroupOids;
            set => colibriUserGroupOids = value;
        }

        [ModelPropertyAttribute(PropertyAlias = "InOi")]
        public HashSet<Guid> IngredientOids
        {
            get => ingredientOids;
            set => ingredientOids = value;
        }

        /// <summary>
        /// Merging keeps one copy of each key, so adding {g1} and then {g1, g2} leaves {g1, g2}. A
        /// null sequence throws ArgumentNullException from UnionWith.
        /// </summary>
        public void AddColibriUserGroupOids(IEnumerable<Guid> userGroupOids)
        {
            if (colibriUserGroupOids == null)
            {
                colibriUserGroupOids = new HashSet<Guid>();
            }

            colibriUserGroupOids.UnionWith(userGroupOids);
        }

        public void AddColibriUserGroupOid(Guid userGroupOid)
        {
            AddColibriUserGroupOids(new[] {userGroupOid});
        }

        public void AddIngredientOids(IEnumerable<Guid> oids)
        {
            if (ingredientOids == null)
            {
                ingredientOids = new HashSet<Guid>();
            }

            ingredientOids.UnionWith(oids);
        }

        public void AddIngredientOid(Guid oid)
        {
            AddIngredientOids(new[] {oid});
        }
    }
}

/*
 * Filters ingredient combination lists by list type and colorant set keys, each kept in a HashSet
 * that is created on the first Add call. Both pairs of Add methods, single value and sequence,
 * repeat the same null check before adding. Duplicates therefore merge, and Add calls never remove
 * existing entries.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class IngredientCombiListFilterSet : FilterSet
    {
        private HashSet<IngredientCombiListTypeEnum> listType;
        private HashSet<Guid> colorantSetOids;

        public IngredientCombiListFilterSet() { }
        
        /// <summary>
        /// Runs the parameterless constructor and then AddPrimaryKeys from FilterSet, instead of
        /// handing the keys to a base constructor.
        /// </summary>
        public IngredientCombiListFilterSet(IEnumerable<Guid> primaryKeys) : this() 
        {
            AddPrimaryKeys(primaryKeys);
        }

        [ModelPropertyAttribute(PropertyAlias = "LiTy")]
        public HashSet<IngredientCombiListTypeEnum> ListType
        {
            get => listType;
            set => listType = value;
        }

        [ModelPropertyAttribute(PropertyAlias = "CoSeOi")]
        public HashSet<Guid> ColorantSetOids
        {
            get => colorantSetOids;
            set => colorantSetOids = value;
        }

        public void AddListTypes(IngredientCombiListTypeEnum ingredientCombiListTypeEnum)
        {
            if (listType == null)
            {
                listType = new HashSet<IngredientCombiListTypeEnum>();
            }

            listType.Add(ingredientCombiListTypeEnum);
        }

        /// <summary>
        /// A null sequence makes UnionWith throw ArgumentNullException once the empty set exists.
        /// </summary>
        public void AddListTypes(IEnumerable<IngredientCombiListTypeEnum> ingredientCombiListTypeEnums)
        {
            if (listType == null)
            {
                listType = new HashSet<IngredientCombiListTypeEnum>();
            }

            listType.UnionWith(ingredientCombiListTypeEnums);
        }
        
        public void AddColorantSetOids(Guid colorantSetOid)
        {
            if (colorantSetOids == null)
            {
                colorantSetOids = new HashSet<Guid>();
            }

            colorantSetOids.Add(colorantSetOid);
        }

        /// <summary>
        /// Follows the same rule as AddListTypes: the set is created if missing, and a null oids
        /// throws in UnionWith.
        /// </summary>
        public void AddColorantSetOids(IEnumerable<Guid> oids)
        {
            if (colorantSetOids == null)
            {
                colorantSetOids = new HashSet<Guid>();
            }

            colorantSetOids.UnionWith(oids);
        }
    }
}

/*
 * Creates IngredientCombiListData entities whose only assigned field is ExcludeListOid.
 * CreateEmpty uses Guid.Empty, the copy overload takes the source's value, and both go through
 * Create(Guid).
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Biz.Factories;
using Selratia.Domain.Interfaces;
using Selratia.Framework.Architecture;
using System;

namespace Selratia.Biz.Factories.JobAggregate
{   
    public class IngredientCombiListDataFactory : EntityFactoryBase<IngredientCombiListData>, IIngredientCombiListDataFactory
    {
        public IngredientCombiListData CreateEmpty()
        {
            return this.Create(excludeListOid: Guid.Empty);
        }

        public IngredientCombiListData Create(IngredientCombiListData ingredientCombiListData)
        {
            Check.ArgumentNullCheck(ingredientCombiListData, nameof(ingredientCombiListData), nameof(Create));

            return this.Create(excludeListOid: ingredientCombiListData.ExcludeListOid);
        }

        public IngredientCombiListData Create(Guid excludeListOid)
        {
            // Create() is the parameterless base-factory method, so this overload calls no other
            // overload of its own.
            var cData = Create();
            cData.ExcludeListOid = excludeListOid;
            return cData;
        }
    }
}

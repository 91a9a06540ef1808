/*
 * Creates blank IngredientCombiList entities through the shared base, which gives each a new
 * sequential Oid and the Added state.
 */
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class IngredientCombiListFactory : EntityFactoryBase<IngredientCombiList>, IIngredientCombiListFactory
    {
        #region IIngredientCombiListFactory

        public IngredientCombiList CreateIngredientCombiList()
        {
            return Create();
        }

        #endregion
    }
}

/*
 * Creates blank IngredientComposition entities through the shared base, which gives each a new
 * sequential Oid and the Added state.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class IngredientCompositionFactory : EntityFactoryBase<IngredientComposition>, IIngredientCompositionFactory
    {

        #region IIngredientCompositionFactory

        public IngredientComposition CreateIngredientComposition()
        {
            return Create();
        }

        #endregion
    }
}

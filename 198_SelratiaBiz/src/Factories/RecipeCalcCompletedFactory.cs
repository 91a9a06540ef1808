/*
 * Creates blank RecipeCalcCompleted entities through the shared base, each with a new sequential
 * Oid and the Added state.
 */
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class RecipeCalcCompletedFactory : EntityFactoryBase<RecipeCalcCompleted>, IRecipeCalcCompletedFactory
    {
        #region IFactory

        public RecipeCalcCompleted CreateRecipeCalcCompleted()
        {
            return Create();
        }

        #endregion
    }
}

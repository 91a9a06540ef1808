/*
 * Creates blank RecipeCalcCompletedInfo entities through the shared base, each with a new
 * sequential Oid and the Added state.
 */
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class RecipeCalcCompletedInfoFactory : EntityFactoryBase<RecipeCalcCompletedInfo>, IRecipeCalcCompletedInfoFactory
    {
        #region IFactory

        public RecipeCalcCompletedInfo CreateRecipeCalcCompletedInfo()
        {
            return Create();
        }

        #endregion
    }
}

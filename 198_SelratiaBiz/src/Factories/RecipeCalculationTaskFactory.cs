/*
 * Creates blank RecipeCalculationTask entities through the shared base, each with a new sequential
 * Oid and the Added state.
 */
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class RecipeCalculationTaskFactory : EntityFactoryBase<RecipeCalculationTask>, IRecipeCalculationTaskFactory
    {
        #region IFactory

        public RecipeCalculationTask CreateRecipeCalculationTask()
        {
            return Create();
        }

        #endregion
    }
}

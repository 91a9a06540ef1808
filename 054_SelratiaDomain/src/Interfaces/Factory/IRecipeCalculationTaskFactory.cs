/*
 * Supplies a new RecipeCalculationTask entity through a parameterless method.
 */
using Selratia.Domain.DbEntities.ColibriTasks;

namespace Selratia.Domain.Interfaces.Factory;

public interface IRecipeCalculationTaskFactory : IEntityFactoryBase<RecipeCalculationTask>
{
    RecipeCalculationTask CreateRecipeCalculationTask();
}

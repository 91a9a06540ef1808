/*
 * Supplies a new RecipeCalcCompleted entity through a parameterless method.
 */
using Selratia.Domain.DbEntities.ColibriEvents;

namespace Selratia.Domain.Interfaces.Factory;

public interface IRecipeCalcCompletedFactory : IEntityFactoryBase<RecipeCalcCompleted>
{
    RecipeCalcCompleted CreateRecipeCalcCompleted();
}

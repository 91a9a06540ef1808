/*
 * Supplies a new RecipeCalcCompletedInfo entity through a parameterless method.
 */
using Selratia.Domain.DbEntities.ColibriEvents;

namespace Selratia.Domain.Interfaces.Factory;

public interface IRecipeCalcCompletedInfoFactory : IEntityFactoryBase<RecipeCalcCompletedInfo>
{
    RecipeCalcCompletedInfo CreateRecipeCalcCompletedInfo();
}

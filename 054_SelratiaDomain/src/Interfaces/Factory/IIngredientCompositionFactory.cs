/*
 * Declares a factory building an IngredientComposition of the colorant-set aggregate without
 * arguments.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IIngredientCompositionFactory : IEntityFactoryBase<IngredientComposition>
    {
        IngredientComposition CreateIngredientComposition();
    }
}

/*
 * Declares a factory building an IngredientCombiList, from the combi-lists namespace, without
 * arguments.
 */
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IIngredientCombiListFactory : IEntityFactoryBase<IngredientCombiList>
    {
        IngredientCombiList CreateIngredientCombiList();
    }
}

/*
 * Declares how IngredientCombiListData is built: empty, from an existing instance, or from the
 * Guid of an exclude list.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IIngredientCombiListDataFactory : IEntityFactoryBase<IngredientCombiListData>
    {
        IngredientCombiListData CreateEmpty();
        IngredientCombiListData Create(IngredientCombiListData ingredientCombiListData);
        IngredientCombiListData Create(Guid excludeListOid);
    }
}

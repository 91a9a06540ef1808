/*
 * Builds a LeftoverIngredient from a leftover Guid, an ingredient Guid and an amount; it does not
 * extend IEntityFactoryBase.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICombiParamLeftoverIngredientFactory
    {
        LeftoverIngredient Create(Guid combiParamLeftoverOid, Guid ingredientOid, double amount);
    }
}

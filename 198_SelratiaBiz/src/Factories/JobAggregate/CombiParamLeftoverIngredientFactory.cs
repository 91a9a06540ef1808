/*
 * Creates LeftoverIngredient entities that tie an ingredient and its amount to a leftover. The
 * leftover's id is stored in LeftoversOid, and all values are copied as given without validation.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using System;

namespace Selratia.Biz.Factories.JobAggregate
{
    public class CombiParamLeftoverIngredientFactory : EntityFactoryBase<LeftoverIngredient>, ICombiParamLeftoverIngredientFactory
    {
        public LeftoverIngredient Create(Guid combiParamLeftoverOid, Guid ingredientOid, double amount)
        {
            var result = Create();
            result.LeftoversOid = combiParamLeftoverOid;
            result.IngredientOid = ingredientOid;
            result.Amount = amount;
            return result;
        }
    }
}

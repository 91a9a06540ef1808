/*
 * Declares how IngredientGroup entities of the combinatorics-parameters blob are built: from an
 * existing group, from an IngredientGroupType, or from that type's nested enum value plus a name.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICombiParamIngredientGroupFactory : IEntityFactoryBase<IngredientGroup>
    {
        IngredientGroup Create(IngredientGroup ingredientGroup);
        IngredientGroup Create(IngredientGroupType ingredientGroupType);
        IngredientGroup Create(IngredientGroupType.IngredientGroupTypeEnum typeEnum, string name);
    }
}

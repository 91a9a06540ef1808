/*
 * Builds IngredientGroup entities whose IngredientGroupId is the integer value of an
 * IngredientGroupTypeEnum. A group can be copied from an existing group, taken from an
 * IngredientGroupType, or built from an enum value and a name, and all three routes end in the
 * last overload.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using static Selratia.Domain.Constants.IngredientGroupType;

namespace Selratia.Biz.Factories.JobAggregate
{
    public class CombiParamIngredientGroupFactory : EntityFactoryBase<IngredientGroup>, ICombiParamIngredientGroupFactory
    {
        public IngredientGroup Create(IngredientGroup ingredientGroup)
        {
            Check.ArgumentNullCheck(ingredientGroup, nameof(ingredientGroup), nameof(Create));

            // The stored id is cast to the enum and back. This keeps any integer unchanged,
            // because an enum cast does not validate the value.
            return Create((IngredientGroupTypeEnum)ingredientGroup.IngredientGroupId, ingredientGroup.Name);
        }

        public IngredientGroup Create(IngredientGroupType ingredientGroupType)
        {
            NullCheck(ingredientGroupType, nameof(ingredientGroupType));

            return Create(ingredientGroupType.TypeEnum, ingredientGroupType.Name);
        }

        public IngredientGroup Create(IngredientGroupTypeEnum typeEnum, string name)
        {
            var result = Create();
            // The enum's numeric value doubles as the group id, so the id ties the group to its
            // type.
            result.IngredientGroupId = (int)typeEnum;
            result.Name = name;
            return result;
        }
    }
}

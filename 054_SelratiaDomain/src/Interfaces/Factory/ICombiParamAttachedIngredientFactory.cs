/*
 * Declares how AttachedIngredient entities of the combinatorics-parameters blob are built: from an
 * existing AttachedIngredient, or from its own and parent Guids, type, name, color data, ratio and
 * parent percentage.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICombiParamAttachedIngredientFactory : IEntityFactoryBase<AttachedIngredient>
    {
        AttachedIngredient Create(AttachedIngredient attachedIngredient);
        AttachedIngredient Create(Guid ingredientOid, 
            Guid parentIngredientOid, 
            IngredientType ingredientType, 
            string name, 
            ColorGroup colorGroup,
            string displayColor, 
            double ratio,
            double parentPercentage);
    }
}

/*
 * Declares how an Ingredient_ExpertKey is built: Copy from a read-only one, from optional
 * ingredient and expert key Guids and an optional value, or without arguments.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IIngredientExpertKeyFactory : IEntityFactoryBase<Ingredient_ExpertKey>
    {
        Ingredient_ExpertKey Copy(IReadOnlyIngredientExpertKey ingredientExpertKey);
        Ingredient_ExpertKey Create(Guid? ingredientOid, Guid? expertKeyOid, double? value1);
        Ingredient_ExpertKey CreateIngredient_ExpertKey();
    }
}

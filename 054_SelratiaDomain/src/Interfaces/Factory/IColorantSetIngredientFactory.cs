/*
 * Declares a parameterless creator for colorant-set ingredient entities on the shared factory
 * base.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
	public interface IColorantSetIngredientFactory : IEntityFactoryBase<ColorantSet_Ingredient>
	{
        ColorantSet_Ingredient CreateColorantSet_Ingredient();
	}
}

/*
 * Creates blank ColorantSet_Ingredient entities through the shared base, which gives each a new
 * sequential Oid and the Added state.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class ColorantSetIngredientFactory : EntityFactoryBase<ColorantSet_Ingredient>, IColorantSetIngredientFactory
    {
        #region IColorantSetIngredientFactory

        public ColorantSet_Ingredient CreateColorantSet_Ingredient()
        {
            return Create();
        }

        #endregion
    }
}

/*
 * Creates blank Ingredient_UserGroup_Price entities through the shared base, which gives each a
 * new sequential Oid and the Added tracking state.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class IngredientUserGroupPriceFactory : EntityFactoryBase<Ingredient_UserGroup_Price>, IIngredientUserGroupPriceFactory
    {
        #region IIngredientUserGroupPriceFactory

        public Ingredient_UserGroup_Price CreateIngredient_UserGroup_Price()
        {
            return Create();
        }

        #endregion
    }
}

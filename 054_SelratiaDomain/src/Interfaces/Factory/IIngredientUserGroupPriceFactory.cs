using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Creates ingredient prices per user group as new, tracked records.
    /// </summary>
    public interface IIngredientUserGroupPriceFactory : IEntityFactoryBase<Ingredient_UserGroup_Price>
    {
    }
}

/*
 * Price of one ingredient for one user group; the price may be null.
 */
namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public interface IReadOnlyIngredientUserGroupPrice
{
    Guid GetIngredientOid();
    Guid GetUserGroupOid();
    decimal? GetPrice();
}

/*
 * Builds PriceRangeLookup entities. One overload takes a PriceGroup entity and a lower bound; the
 * other takes the group's Guid plus both a lower and an upper bound.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IPriceRangeLookupFactory : IEntityFactoryBase<PriceRangeLookup>
{
    PriceRangeLookup Create(
        PriceGroup priceGroup,
        decimal rangeFrom);

    PriceRangeLookup Create(
        Guid priceGroup,
        decimal rangeFrom,
        decimal rangeTo);
}

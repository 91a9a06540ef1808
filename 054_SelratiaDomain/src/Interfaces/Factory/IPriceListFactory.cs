/*
 * Builds a PriceList entity from its name alone.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IPriceListFactory : IEntityFactoryBase<PriceList>
{
    PriceList Create(string name);
}

/*
 * Builds PriceGroup entities, either from a name and a nullable price or through CreateEmpty with
 * no arguments.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IPriceGroupFactory : IEntityFactoryBase<PriceGroup>
{
    PriceGroup Create(
        string name,
        decimal? price);

    PriceGroup CreateEmpty();
}

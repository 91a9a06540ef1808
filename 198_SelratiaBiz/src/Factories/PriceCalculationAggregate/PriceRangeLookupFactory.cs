/*
 * Builds PriceRangeLookup entities tied to a price group Oid, given either a lower bound alone or
 * both bounds.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.PriceCalculationAggregate
{
    /// <summary>
    /// Creates lookups from a price range to the price group that prices it.
    /// </summary>
    public class PriceRangeLookupFactory : EntityFactoryBase<PriceRangeLookup>, IPriceRangeLookupFactory
    {
        public PriceRangeLookup Create(PriceGroup priceGroup, decimal rangeFrom)
        {
            var lookup = Create();
            lookup.PriceGroupOid = priceGroup.Oid;
            // This overload does not set RangeTo, so it keeps the entity's default value.
            lookup.RangeFrom = rangeFrom;
            return lookup;
        }

        /// <summary>
        /// Takes the price group's Oid directly instead of the entity.
        /// </summary>
        public PriceRangeLookup Create(Guid priceGroup, decimal rangeFrom, decimal rangeTo)
        {
            var lookup = Create();
            lookup.PriceGroupOid = priceGroup;
            lookup.RangeFrom = rangeFrom;
            lookup.RangeTo = rangeTo;
            return lookup;
        }
    }
}

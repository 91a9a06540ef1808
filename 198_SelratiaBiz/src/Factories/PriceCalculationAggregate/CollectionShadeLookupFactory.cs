/*
 * Builds CollectionShadeLookup entities through a chain of overloads. A PriceGroup is reduced to
 * its Oid, that Oid is set on a lookup built from collection and shade, and that lookup starts
 * from the base factory's blank instance.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.PriceCalculationAggregate
{
    /// <summary>
    /// Creates lookups from a collection and shade to the price group that prices them.
    /// </summary>
    public class CollectionShadeLookupFactory : EntityFactoryBase<CollectionShadeLookup>, ICollectionShadeLookupFactory
    {
        public CollectionShadeLookup Create(PriceGroup priceGroup, string collection, string shade)
        {
            // priceGroup must not be null, and only its Oid is kept.
            return Create(priceGroup.Oid, collection, shade);
        }

        public CollectionShadeLookup Create(Guid priceGroupOid, string collection, string shade)
        {
            var lookup = Create(collection, shade);
            lookup.PriceGroupOid = priceGroupOid;
            return lookup;
        }

        public CollectionShadeLookup Create(string collection, string shade)
        {
            var lookup = Create();
            lookup.Collection = collection;
            lookup.Shade = shade;
            return lookup;
        }

        public CollectionShadeLookup CreateEmpty()
        {
            // Returns a blank lookup, with no collection, shade or price group set here.
            return Create();
        }
    }
}

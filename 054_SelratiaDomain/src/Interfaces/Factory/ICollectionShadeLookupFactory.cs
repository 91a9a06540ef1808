/*
 * Creates lookup entries that pair a collection name with a shade name, optionally tied to a price
 * group.
 */
using System;

using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICollectionShadeLookupFactory : IEntityFactoryBase<CollectionShadeLookup>
    {
        /// <summary>
        /// The three Create overloads differ only in how the price group is given: as the entity,
        /// as its Guid, or not at all.
        /// </summary>
        CollectionShadeLookup Create(PriceGroup priceGroup, string collection, string shade);
        CollectionShadeLookup Create(Guid priceGroupOid, string collection, string shade);
        CollectionShadeLookup Create(string collection, string shade);
        /// <summary>
        /// Takes no collection or shade.
        /// </summary>
        CollectionShadeLookup CreateEmpty();
    }
}

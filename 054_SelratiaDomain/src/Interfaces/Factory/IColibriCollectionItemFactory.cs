/*
 * Declares a parameterless creator for ColibriCollectionItem entities, layered on the shared
 * entity factory base.
 */
using Selratia.Domain.DbEntities.Collection;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IColibriCollectionItemFactory : IEntityFactoryBase<ColibriCollectionItem>
    {
        ColibriCollectionItem CreateColibriCollectionItem();
    }
}

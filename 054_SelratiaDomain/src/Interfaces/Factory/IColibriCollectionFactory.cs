/*
 * Declares a parameterless creator for ColibriCollection entities on top of the shared entity
 * factory base.
 */
using Selratia.Domain.DbEntities.Collection;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IColibriCollectionFactory : IEntityFactoryBase<ColibriCollection>
    {
        ColibriCollection CreateColibriCollection();
    }
}

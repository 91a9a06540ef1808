/*
 * Factory for Artwork entities with a parameterless creation method.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IArtworkFactory : IEntityFactoryBase<Artwork>
{
    Artwork CreateArtwork();
}

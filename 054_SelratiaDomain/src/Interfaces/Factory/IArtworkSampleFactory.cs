/*
 * Factory for Artwork_Sample entities with a parameterless creation method.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IArtworkSampleFactory : IEntityFactoryBase<Artwork_Sample>
{
    Artwork_Sample CreateArtwork_Sample();
}

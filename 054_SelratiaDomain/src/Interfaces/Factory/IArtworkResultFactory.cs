/*
 * Factory for Artwork_Result entities with a parameterless creation method.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IArtworkResultFactory : IEntityFactoryBase<Artwork_Result>
{
    Artwork_Result CreateArtwork_Result();
}

using Selratia.ColorHub.Domain;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

/// <summary>
/// Restricted to DomainObjectWithSourceId, so entities can be looked up by source id as well as by
/// their Guid id.
/// </summary>
public interface IBaseSourceIdRepository<T> : IBaseRepository<T> where T : DomainObjectWithSourceId
{
     /// <summary>
     /// Retrieves a list of entities based on their real IDs.
     /// </summary>
     /// <param name="entities">The entities to retrieve.</param>
     /// <returns>A list of entities.</returns>
     Task<IList<T>> GetEntitiesByRealIds(IEnumerable<T> entities);

     /// <summary>
     /// Retrieves a list of entities with matching source IDs.
     /// </summary>
     /// <param name="sourceIds">The IDs of the entities to find.</param>
     /// <returns>A list of entities.</returns>
     Task<IList<T>> GetEntitiesBySourceId(ICollection<Guid> sourceIds);
}

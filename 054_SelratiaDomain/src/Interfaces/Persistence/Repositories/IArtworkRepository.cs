/*
 * Adds to the generic artwork repository an asynchronous filtered list query and a matching count,
 * both taking an ArtworkFilterSet. No synchronous forms are declared.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IArtworkRepository : IRepository<Artwork>
{
  Task<IList<Artwork>> GetByFilterAsync(ArtworkFilterSet filter, CancellationToken cancellationToken);
  Task<int> CountAsync(ArtworkFilterSet filterSet, CancellationToken cancellationToken);
}

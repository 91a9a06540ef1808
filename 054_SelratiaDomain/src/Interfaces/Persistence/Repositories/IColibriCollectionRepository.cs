/*
 * Adds to the generic ColibriCollection repository list queries taking the base FilterSet, in
 * asynchronous and synchronous form, and declares no count method of its own.
 */
using Selratia.Domain.DbEntities.Collection;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IColibriCollectionRepository : IRepository<ColibriCollection>
{
  Task<IList<ColibriCollection>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken);
  IList<ColibriCollection> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken);
}

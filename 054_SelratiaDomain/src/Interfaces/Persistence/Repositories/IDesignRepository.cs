/*
 * Adds to the generic design repository an asynchronous filtered list query and a matching count,
 * both taking a DesignFilterSet. No synchronous forms are declared.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IDesignRepository : IRepository<Design>
{
  Task<IList<Design>> GetByFilterAsync(DesignFilterSet filter, CancellationToken cancellationToken);
  Task<int> CountAsync(DesignFilterSet filterSet, CancellationToken cancellationToken);
}

/*
 * Extends the generic breakdown repository with list and count queries in asynchronous and
 * synchronous form. They take a SampleFilterSet, the same filter type used by the dependent
 * standard and generic sample repositories.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IBreakdownRepository : IRepository<Breakdown>
{
  Task<IList<Breakdown>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
  IList<Breakdown> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken);
  Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
  int Count(SampleFilterSet filterSet, CancellationToken cancellationToken);
}

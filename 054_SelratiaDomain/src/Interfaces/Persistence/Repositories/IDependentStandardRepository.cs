/*
 * Extends the generic dependent standard repository with list and count queries in asynchronous
 * and synchronous form. They take a SampleFilterSet, the same filter type used by the breakdown
 * and generic sample repositories.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IDependentStandardRepository : IRepository<DependentStandard>
{
  Task<IList<DependentStandard>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
  IList<DependentStandard> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken);
  Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
  int Count(SampleFilterSet filterSet, CancellationToken cancellationToken);
}

/*
 * Extends the generic brand repository with queries driven by a BrandFilterSet: a filtered list
 * and a count, each in asynchronous and synchronous form. The count methods take the same filter
 * as the list methods, so one filter object serves both.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IBrandRepository : IRepository<Brand>
{
  Task<IList<Brand>> GetByFilterAsync(BrandFilterSet filterSet, CancellationToken cancellationToken);
  IList<Brand> GetByFilter(BrandFilterSet filterSet, CancellationToken cancellationToken);
  Task<int> CountAsync(BrandFilterSet filterSet, CancellationToken cancellationToken);
  int Count(BrandFilterSet filterSet, CancellationToken cancellationToken);
}

/*
 * A generic repository for any AbstractSample subtype that adds list and count queries driven by a
 * SampleFilterSet, in asynchronous and synchronous form. Its members match those of
 * IBreakdownRepository and IDependentStandardRepository, which each declare them for one fixed
 * entity.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IGenericSampleRepository<TEntity> : IRepository<TEntity> where TEntity : AbstractSample
{
  Task<IList<TEntity>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
  IList<TEntity> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken);
  Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
  int Count(SampleFilterSet filterSet, CancellationToken cancellationToken);
}

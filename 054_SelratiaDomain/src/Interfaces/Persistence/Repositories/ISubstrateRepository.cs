/*
 * Extends the generic repository for Substrate with reads and counts. It filters with a
 * SampleFilterSet rather than a substrate-specific filter.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface ISubstrateRepository : IRepository<Substrate>
{
    Task<IList<Substrate>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
    IList<Substrate> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken);
    Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
    int Count(SampleFilterSet filterSet, CancellationToken cancellationToken);
}

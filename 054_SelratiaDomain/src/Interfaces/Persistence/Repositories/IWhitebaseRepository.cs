/*
 * Extends the generic repository for Whitebase with reads and counts. It filters with a
 * SampleFilterSet, the filter type shared with samples and substrates.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IWhitebaseRepository : IRepository<Whitebase>
{
    Task<IList<Whitebase>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
    IList<Whitebase> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken);

    Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
    int Count(SampleFilterSet filterSet,CancellationToken cancellationToken);
}

/*
 * Extends the generic repository for Sample with reads and counts filtered by a SampleFilterSet.
 * Each method has an awaitable and a blocking form.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface ISampleRepository : IRepository<Sample>
{
	Task<IList<Sample>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
	IList<Sample> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken);
	Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
	int Count(SampleFilterSet filterSet, CancellationToken cancellationToken);
}

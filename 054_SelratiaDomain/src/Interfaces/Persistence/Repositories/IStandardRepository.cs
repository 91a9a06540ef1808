/*
 * Extends the generic repository for Standard with filtered reads and counts. It takes a
 * SampleFilterSet, the same filter type used by the sample, substrate and whitebase repositories.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IStandardRepository : IRepository<Standard>
{
	Task<IList<Standard>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
	IList<Standard> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken);
	Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken);
	int Count(SampleFilterSet filterSet, CancellationToken cancellationToken);
}

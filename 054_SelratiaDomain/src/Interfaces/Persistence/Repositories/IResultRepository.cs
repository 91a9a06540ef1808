/*
 * Adds ResultFilterSet-driven reads and counts of job Result records to the generic repository.
 * Each method is offered both as a Task and as a blocking call.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IResultRepository : IRepository<Result>
{
    Task<IList<Result>> GetByFilterAsync(ResultFilterSet filterSet, CancellationToken cancellationToken);

    IList<Result> GetByFilter(ResultFilterSet filterSet, CancellationToken cancellationToken);

    Task<int> CountAsync(ResultFilterSet filterSet, CancellationToken cancellationToken);

    int Count(ResultFilterSet filterSet, CancellationToken cancellationToken);
}

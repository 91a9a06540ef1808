/*
 * Extends the generic repository for Slot with reads and counts filtered by a SlotFilterSet. Each
 * method has a Task-returning and a synchronous form.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface ISlotRepository : IRepository<Slot>
{
	Task<IList<Slot>> GetByFilterAsync(SlotFilterSet filterSet, CancellationToken cancellationToken);
	IList<Slot> GetByFilter(SlotFilterSet filterSet, CancellationToken cancellationToken);
	Task<int> CountAsync(SlotFilterSet filterSet, CancellationToken cancellationToken);
	int Count(SlotFilterSet filterSet, CancellationToken cancellationToken);
}

/*
 * Adds to the generic CanData repository list queries taking a CanDataFilterSet, in asynchronous
 * and synchronous form, and declares no count method of its own.
 */
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface ICanDataRepository : IRepository<CanData>
{
  Task<IList<CanData>> GetByFilterAsync(CanDataFilterSet filterSet, CancellationToken cancellationToken);
  IList<CanData> GetByFilter(CanDataFilterSet filterSet, CancellationToken cancellationToken);
}

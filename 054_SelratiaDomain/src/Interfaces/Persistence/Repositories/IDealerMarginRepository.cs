/*
 * Extends the generic dealer margin repository with queries driven by a DealerMarginFilterSet: a
 * filtered list and a count, each in synchronous and asynchronous form. The list and count methods
 * share one filter type, so one filter object serves both.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IDealerMarginRepository : IRepository<DealerMargin>
{
  IList<DealerMargin> GetByFilter(DealerMarginFilterSet filterSet, CancellationToken cancellationToken);
  Task<IList<DealerMargin>> GetByFilterAsync(DealerMarginFilterSet filterSet, CancellationToken cancellationToken);
  Task<int> CountAsync(DealerMarginFilterSet filterSet, CancellationToken cancellationToken);
  int Count(DealerMarginFilterSet filterSet, CancellationToken cancellationToken);
}

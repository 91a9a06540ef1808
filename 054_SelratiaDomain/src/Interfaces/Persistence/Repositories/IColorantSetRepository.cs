/*
 * Extends the generic colorant set repository with queries driven by a ColorantSetFilterSet: a
 * filtered list and a count, each in asynchronous and synchronous form. The list and count methods
 * share one filter type, so one filter object serves both.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IColorantSetRepository : IRepository<ColorantSet>
{
  Task<IList<ColorantSet>> GetByFilterAsync(ColorantSetFilterSet filterSet, CancellationToken cancellationToken);
  IList<ColorantSet> GetByFilter(ColorantSetFilterSet filterSet, CancellationToken cancellationToken);
  Task<int> CountAsync(ColorantSetFilterSet filterSet, CancellationToken cancellationToken);
  int Count(ColorantSetFilterSet filterSet, CancellationToken cancellationToken);
}

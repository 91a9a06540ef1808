/*
 * Extends the generic color standard repository with queries driven by a ColorStandardFilterSet: a
 * filtered list and a count, each in synchronous and asynchronous form. The list and count methods
 * share one filter type, so one filter object serves both.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IColorStandardRepository : IRepository<ColorStandard>
{
  IList<ColorStandard> GetByFilter(ColorStandardFilterSet filterSet, CancellationToken cancellationToken);
  Task<int> CountAsync(ColorStandardFilterSet filterSet, CancellationToken cancellationToken);
  int Count(ColorStandardFilterSet filterSet, CancellationToken cancellationToken);
  Task<IList<ColorStandard>> GetByFilterAsync(ColorStandardFilterSet filterSet, CancellationToken cancellationToken);
}

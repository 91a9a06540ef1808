/*
 * Extends the generic color quality repository with queries driven by a ColorQualityFilterSet: a
 * filtered list and a count, each in asynchronous and synchronous form. One filter object can
 * serve both the list and the count.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IColorQualityRepository : IRepository<ColorQuality>
{
  Task<IList<ColorQuality>> GetByFilterAsync(ColorQualityFilterSet filter, CancellationToken cancellationToken);
  IList<ColorQuality> GetByFilter(ColorQualityFilterSet filter, CancellationToken cancellationToken);
  Task<int> CountAsync(ColorQualityFilterSet filterSet, CancellationToken cancellationToken);
  int Count(ColorQualityFilterSet filterSet, CancellationToken cancellationToken);
}

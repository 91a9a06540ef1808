/*
 * Extends the generic repository for color quality report templates with queries driven by a
 * ColorQualityReportTemplateFilterSet. It declares a filtered list and a count, each in
 * asynchronous and synchronous form.
 */
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IColorQualityReportTemplateRepository : IRepository<ColorQualityReportTemplate>
{
  Task<IList<ColorQualityReportTemplate>> GetByFilterAsync(ColorQualityReportTemplateFilterSet filter, CancellationToken cancellationToken);
  IList<ColorQualityReportTemplate> GetByFilter(ColorQualityReportTemplateFilterSet filter, CancellationToken cancellationToken);
  /// <summary>
  /// Takes the same filter type as the list queries above, so a count can be asked for with the
  /// very filter used to load the list.
  /// </summary>
  Task<int> CountAsync(ColorQualityReportTemplateFilterSet filterSet, CancellationToken cancellationToken);
  int Count(ColorQualityReportTemplateFilterSet filterSet, CancellationToken cancellationToken);
}

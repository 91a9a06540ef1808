/*
 * Extends the generic repository for ReportSettings with filtered reads and counts driven by a
 * ReportSettingsFilterSet. Each operation has an awaitable and a blocking form taking the same
 * filter.
 */
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IReportSettingsRepository : IRepository<ReportSettings>
{
    IList<ReportSettings> GetByFilter(ReportSettingsFilterSet filterSet, CancellationToken cancellationToken);

    Task<int> CountAsync(ReportSettingsFilterSet filterSet, CancellationToken cancellationToken);

    int Count(ReportSettingsFilterSet filterSet, CancellationToken cancellationToken);

    Task<IList<ReportSettings>> GetByFilterAsync(ReportSettingsFilterSet filterSet, CancellationToken cancellationToken);
}

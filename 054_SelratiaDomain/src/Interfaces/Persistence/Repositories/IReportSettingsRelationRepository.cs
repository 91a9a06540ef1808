/*
 * Adds filtered reads and counts of ReportSettingsRelation records to the generic repository
 * contract. Each operation comes as a Task-returning and a blocking pair, and both forms take the
 * same ReportSettingsRelationFilterSet.
 */
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IReportSettingsRelationRepository : IRepository<ReportSettingsRelation>
{
    Task<IList<ReportSettingsRelation>> GetByFilterAsync(ReportSettingsRelationFilterSet filterSet, CancellationToken cancellationToken);
    IList<ReportSettingsRelation> GetByFilter(ReportSettingsRelationFilterSet filterSet, CancellationToken cancellationToken);

    Task<int> CountAsync(ReportSettingsRelationFilterSet filterSet, CancellationToken cancellationToken);
    int Count(ReportSettingsRelationFilterSet filterSet, CancellationToken cancellationToken);
}

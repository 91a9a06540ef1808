/*
 * Exposes ReportSettingsRelation records over HTTP through two authenticated POST queries. Each
 * takes a filter set in the body and returns either the matching records or their count. Both
 * delegate to the typed repository inside a LoadSaveHandlersDisabledContext scope.
 */
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/[controller]")]
public class ReportSettingsRelationController : ControllerBase<ReportSettingsRelation>
{
    /// <summary>
    /// This is the same instance that is handed to the base constructor, kept here under its
    /// specific interface type so the filter-set calls below resolve against it.
    /// </summary>
    private readonly IReportSettingsRelationRepository reportSettingsRelationRepository;

    public ReportSettingsRelationController(IReportSettingsRelationRepository reportSettingsRelationRepository) :
        base(reportSettingsRelationRepository)
    {
        this.reportSettingsRelationRepository = reportSettingsRelationRepository;
    }

    [HttpPost]
    public async Task<IEnumerable<ReportSettingsRelation>> Post(
        [FromBody] ReportSettingsRelationFilterSet filter,
        CancellationToken cancellationToken)
    {
        // The await sits inside the using block, so the scope is disposed only after the query
        // completes. Returning the task unawaited would end the scope before the query finished.
        using (new LoadSaveHandlersDisabledContext())
        {
            return await reportSettingsRelationRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] ReportSettingsRelationFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await reportSettingsRelationRepository.CountAsync(filter, cancellationToken);
        }
    }
}

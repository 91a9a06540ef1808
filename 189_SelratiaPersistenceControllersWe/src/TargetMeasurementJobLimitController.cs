/*
 * Exposes TargetMeasurementJobLimit records through authenticated POST endpoints under
 * api/TargetMeasurementJobLimit. They return the matches for a TargetMeasurementJobLimitFilterSet,
 * or their count, through the typed repository.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

/// <summary>
/// Marked obsolete, with a message saying target limits are now stored on the job condition, so
/// references to this type are flagged as obsolete.
/// </summary>
[Authorize]
[Route("api/[controller]")]
[Obsolete("CQP-321 target limits are now stored on the JobCondition")]
public class TargetMeasurementJobLimitController : ControllerBase<TargetMeasurementJobLimit>
{
    private readonly ITargetMeasurementJobLimitRepository targetMeasurementJobLimitRepository;

    public TargetMeasurementJobLimitController(ITargetMeasurementJobLimitRepository repository) : base(repository)
    {
        targetMeasurementJobLimitRepository = repository;
    }

    /// <summary>
    /// Declares an IList result rather than IEnumerable.
    /// </summary>
    [HttpPost]
    public async Task<IList<TargetMeasurementJobLimit>> Post(
        [FromBody] TargetMeasurementJobLimitFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await targetMeasurementJobLimitRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] TargetMeasurementJobLimitFilterSet filter,
        CancellationToken cancellationToken)
    {
        // Counting happens inside the same disposable scope as the query, which is kept open until
        // the await completes.
        using (new LoadSaveHandlersDisabledContext())
        {
            return await targetMeasurementJobLimitRepository.CountAsync(filter, cancellationToken);
        }
    }
}

/*
 * Serves JobEvaluation records over HTTP under api/JobEvaluation, as a filtered list and a
 * filtered count that both read a JobEvaluationFilterSet from the request body. The constructor
 * hands the injected IJobEvaluationRepository to the generic base class and keeps it as a typed
 * field for these queries. Each action awaits one repository call inside a
 * LoadSaveHandlersDisabledContext scope, which is disposed only once that call has completed. The
 * list and count share a filter type, so a client can request both with one filter.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

/// <summary>
/// Handles requesting jobEvaluation
/// </summary>
[Authorize]
[Route("api/[controller]")]
public class JobEvaluationController : ControllerBase<JobEvaluation>
{
    /// <summary> Private member for <see cref="IJobEvaluationRepository"/>.</summary> 
    private readonly IJobEvaluationRepository jobEvaluationRepository;

    /// <summary>
    /// Initializes a new instance of <see cref="JobEvaluationController"/>.
    /// </summary>
    /// <param name="jobEvaluationRepository"><see cref="IJobEvaluationRepository"/></param>
    public JobEvaluationController(IJobEvaluationRepository jobEvaluationRepository) 
        : base(jobEvaluationRepository)
        => this.jobEvaluationRepository = jobEvaluationRepository;

    /// <summary>
    /// Requests all <see cref="JobEvaluation">jobEvaluation</see> by filter (if any) 
    /// via <see cref="IJobEvaluationRepository">evaluation repository</see>.
    /// </summary>
    /// <param name="filter">the <see cref="JobEvaluationFilterSet">JobEvaluationFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="JobEvaluation">Colibri jobEvaluation</see></returns>
    [HttpPost]
    public async Task<IList<JobEvaluation>> Post([FromBody] JobEvaluationFilterSet filter, CancellationToken cancellationToken)
    {
        // Because the await is inside the using block, the scope covers the whole repository call.
        using (new LoadSaveHandlersDisabledContext())
        {
            // The list is returned exactly as the repository produced it, with no mapping in the
            // controller.
            return await jobEvaluationRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    /// <summary>
    /// Requests count of jobEvaluation by filter if any via 
    /// <see cref="IJobEvaluationRepository">jobEvaluation repository</see>.
    /// </summary>
    /// <param name="filter">the <see cref="JobEvaluationFilterSet">JobEvaluationFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="int">count of jobEvaluation</see></returns>
    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] JobEvaluationFilterSet filter, CancellationToken cancellationToken)
    {
        // Each action opens its own scope, so the count query runs under the same conditions as
        // the list query.
        using (new LoadSaveHandlersDisabledContext())
        {
            // For the same JobEvaluationFilterSet, this count corresponds to the list Post
            // returns.
            return await jobEvaluationRepository.CountAsync(filter, cancellationToken);
        }
    }
}

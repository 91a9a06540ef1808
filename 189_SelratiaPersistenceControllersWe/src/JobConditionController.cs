/*
 * Serves JobCondition records over HTTP under api/JobCondition, as a list and a count that both
 * take a JobConditionFilterSet from the request body. The injected IJobConditionRepository is
 * passed to the generic base class and also kept as a typed field for these two queries. Each
 * action opens a LoadSaveHandlersDisabledContext, awaits exactly one repository call inside it,
 * and lets the scope close only after the result is available.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

/// <summary>
/// Handles requesting jobConditions
/// </summary>
[Route("api/[controller]")]
[Authorize]
public class JobConditionController : ControllerBase<JobCondition>
{
    /// <summary> Private member for <see cref="IJobConditionRepository"/>.</summary> 
    private readonly IJobConditionRepository jobConditionRepository;

    /// <summary>
    /// Initializes a new instance of <see cref="JobConditionController"/>.
    /// </summary>
    /// <param name="jobConditionRepository"><see cref="IJobConditionRepository"/></param>
    public JobConditionController(IJobConditionRepository jobConditionRepository) 
        : base(jobConditionRepository)
        => this.jobConditionRepository = jobConditionRepository;

    /// <summary>
    /// Requests all jobConditions by filter (if any) 
    /// via <see cref="IJobConditionRepository">jobCondition repository</see>.
    /// </summary>
    /// <param name="filter">the <see cref="JobConditionFilterSet">JobConditionFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="JobCondition">Colibri jobConditions</see></returns>
    [HttpPost]
    public async Task<IList<JobCondition>> Post([FromBody] JobConditionFilterSet filter, CancellationToken cancellationToken)
    {
        // The using block encloses the await, so disposal waits for the repository call to
        // complete.
        using (new LoadSaveHandlersDisabledContext())
        {
            // The list from GetByFilterAsync is returned without change, and the repository
            // decides how the filter is applied.
            return await jobConditionRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    /// <summary>
    /// Requests count of jobConditions by filter if any via 
    /// <see cref="IJobConditionRepository">jobCondition repository</see>.
    /// </summary>
    /// <param name="filter">the <see cref="JobConditionFilterSet">JobConditionFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="int">count of jobConditions</see></returns>
    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] JobConditionFilterSet filter, CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            // This shares the filter type with Post, so both endpoints agree on which conditions a
            // given filter selects.
            return await jobConditionRepository.CountAsync(filter, cancellationToken);
        }
    }
}

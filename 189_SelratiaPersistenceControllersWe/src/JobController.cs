/*
 * Serves JobBase records over HTTP under api/Job, as a filtered list and a filtered count that
 * both take a JobFilterSet from the request body. Unlike the sibling controllers, both actions
 * return ActionResult wrappers, so an action could also return an HTTP status result. Here,
 * however, they always wrap a value. Each repository call is awaited inside a
 * LoadSaveHandlersDisabledContext that stays open until the result arrives. One IJobRepository
 * instance serves both the generic base class and these actions.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

/// <summary>
/// Handles requesting jobBases
/// </summary>
[Route("api/[controller]")]
[Authorize]
public class JobController : ControllerBase<JobBase>
{
    /// <summary> Private member for <see cref="IJobRepository"/>.</summary> 
    private readonly IJobRepository repository;

    /// <summary>
    /// Initializes a new instance of <see cref="JobController"/>.
    /// </summary>
    /// <param name="repository"><see cref="IJobRepository"/></param>
    public JobController(IJobRepository repository) 
        : base(repository) 
        => this.repository = repository;

    /// <summary>
    /// Requests all supported jobBases by filter (if any) 
    /// via <see cref="IJobRepository">jobBase repository</see>.
    /// </summary>
    /// <param name="filter">the <see cref="JobFilterSet">JobFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="JobBase">supported jobBases</see></returns>
    [HttpPost]
    public async Task<ActionResult<IEnumerable<JobBase>>> Post([FromBody] JobFilterSet filter, CancellationToken cancellationToken)
    {
        // The scope lives across the awaited query and is disposed only after the result has been
        // wrapped.
        using (new LoadSaveHandlersDisabledContext())
        {
            // The repository result is wrapped explicitly in ActionResult, and a value-carrying
            // ActionResult is written to the response as a success with that value.
            return new ActionResult<IEnumerable<JobBase>>(await repository.GetByFilterAsync(filter, cancellationToken));
        }
    }

    /// <summary>
    /// Requests count of jobBases by filter if any via 
    /// <see cref="IJobRepository">jobBase repository</see>.
    /// </summary>
    /// <param name="filter">the <see cref="JobFilterSet">JobFilterSet filter</see></param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns>the awaited <see cref="int">count of jobBases</see></returns>
    [HttpPost("PostCount")]
    public async Task<ActionResult<int>> PostCount([FromBody] JobFilterSet filter, CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            // The count is wrapped the same way as the list, so both endpoints return ActionResult
            // values built from the same filter type.
            return new ActionResult<int>(await repository.CountAsync(filter, cancellationToken));
        }
    }
}

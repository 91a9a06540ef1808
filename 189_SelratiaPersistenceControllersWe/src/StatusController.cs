/*
 * Offers authenticated read access to Status records. A POST with a FilterSet body returns the
 * matches, and a POST to PostCount returns the number of matches.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/[controller]")]
public class StatusController : ControllerBase<Status>
{
    private readonly IStatusRepository repository;

    /// <summary>
    /// The base class and this field hold the same repository instance.
    /// </summary>
    public StatusController(IStatusRepository repository) : base(repository)
    {
        this.repository = repository;
    }

    [HttpPost]
    public async Task<IEnumerable<Status>> Post(
        [FromBody] FilterSet filter,
        CancellationToken cancellationToken)
    {
        // Keeping the await inside the using means the context ends after the query, not when the
        // method first yields.
        using (new LoadSaveHandlersDisabledContext())
        {
            return await repository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] FilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await Repository.CountAsync(filter, cancellationToken);
        }
    }
}

/*
 * Exposes Standard entities through authenticated POST endpoints under api/Standard. They filter
 * with a SampleFilterSet and return either the matching records or their count from
 * IStandardRepository.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/[controller]")]
public class StandardController : ControllerBase<Standard>
{
    private readonly IStandardRepository standardRepository;

    public StandardController(IStandardRepository repository) : base(repository)
    {
        standardRepository = repository;
    }

    /// <summary>
    /// The filter type here is SampleFilterSet, the same type the Sample and Substrate endpoints
    /// accept.
    /// </summary>
    [HttpPost]
    public async Task<IEnumerable<Standard>> Post(
        [FromBody] SampleFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await standardRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] SampleFilterSet filter,
        CancellationToken cancellationToken)
    {
        // The count runs inside the scope for its full duration because the await comes before
        // disposal.
        using (new LoadSaveHandlersDisabledContext())
        {
            return await standardRepository.CountAsync(filter, cancellationToken);
        }
    }
}

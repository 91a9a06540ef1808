/*
 * Lists and counts JobSubstrate records for a generic FilterSet posted to api/JobSubstrate or
 * api/JobSubstrate/PostCount. Each action opens a LoadSaveHandlersDisabledContext around its
 * repository call.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/[controller]")]
public class JobSubstrateController : ControllerBase<JobSubstrate>
{
    private readonly IJobSubstrateRepository repository;
    public JobSubstrateController(IJobSubstrateRepository repository) : base(repository)
    {
        this.repository = repository;
    }

    [HttpPost]
    public async Task<IList<JobSubstrate>> Post([FromBody] FilterSet filter, CancellationToken cancellationToken)
    {
        using var ctx = new LoadSaveHandlersDisabledContext();
        // Post queries the field assigned in the constructor, whereas PostCount below goes through
        // the Repository member of the base class.
        return await repository.GetByFilterAsync(filter, cancellationToken);
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] FilterSet filter,
        CancellationToken cancellationToken)
    {
        // As in Post, the context is disposed only after the awaited count completes.
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await Repository.CountAsync(filter, cancellationToken);
    }
}

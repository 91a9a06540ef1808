/*
 * Lets authenticated callers list or count Substrate entities through POST endpoints under
 * api/Substrate. Both endpoints use a SampleFilterSet and ISubstrateRepository.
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
public class SubstrateController : ControllerBase<Substrate>
{
    private readonly ISubstrateRepository substrateRepository;

    /// <summary>
    /// The repository is passed to the base and also kept here under its substrate-specific
    /// interface.
    /// </summary>
    public SubstrateController(ISubstrateRepository repository) : base(repository)
    {
        substrateRepository = repository;
    }

    /// <summary>
    /// The query uses POST with the filter bound from the JSON body, and the result is whatever
    /// sequence the repository returns.
    /// </summary>
    [HttpPost]
    public async Task<IEnumerable<Substrate>> Post(
        [FromBody] SampleFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await substrateRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] SampleFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await substrateRepository.CountAsync(filter, cancellationToken);
        }
    }
}

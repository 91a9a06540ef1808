/*
 * Gives authenticated access to Sample entities through a filter-driven POST query and a matching
 * count endpoint. Both are handled by ISampleRepository while a LoadSaveHandlersDisabledContext is
 * held open.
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
public class SampleController : ControllerBase<Sample>
{
    private readonly ISampleRepository sampleRepository;

    public SampleController(ISampleRepository repository) : base(repository)
    {
        sampleRepository = repository;
    }

    /// <summary>
    /// Routed as POST api/Sample, with the filter bound from the JSON request body.
    /// </summary>
    [HttpPost]
    public async Task<IEnumerable<Sample>> Post(
        [FromBody] SampleFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await sampleRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] SampleFilterSet filter,
        CancellationToken cancellationToken)
    {
        // The scope stays open across the await and is disposed after the count returns or throws.
        using (new LoadSaveHandlersDisabledContext())
        {
            return await sampleRepository.CountAsync(filter, cancellationToken);
        }
    }
}

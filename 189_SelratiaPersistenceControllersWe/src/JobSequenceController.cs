/*
 * Returns JobSequence records selected by a JobSequenceFilterSet posted to api/JobSequence, and
 * the number of such records via api/JobSequence/PostCount. The same repository instance serves
 * the base class and both queries.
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
public class JobSequenceController : ControllerBase<JobSequence>
{
    private readonly IJobSequenceRepository jobSequenceRepository;
    public JobSequenceController(IJobSequenceRepository jobSequenceRepository) : base(jobSequenceRepository)
    {
        this.jobSequenceRepository = jobSequenceRepository;
    }

    [HttpPost]
    public async Task<IList<JobSequence>> Post(
        [FromBody] JobSequenceFilterSet filter,
        CancellationToken cancellationToken)
    {
        // Awaiting inside the using scope keeps the context undisposed until GetByFilterAsync
        // completes.
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobSequenceRepository.GetByFilterAsync(filter, cancellationToken);
    }

    /// <summary>
    /// Count and list share one filter type, so a client can send an identical body to both routes.
    /// </summary>
    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] JobSequenceFilterSet filter,
        CancellationToken cancellationToken)
    {
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobSequenceRepository.CountAsync(filter, cancellationToken);
    }
}

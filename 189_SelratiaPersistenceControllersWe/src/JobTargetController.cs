/*
 * Serves JobTarget records at api/JobTarget: the plain POST returns the records that match the
 * posted filter, and PostCount returns how many match. The body is bound as a
 * JobSequenceFilterSet, the same type the JobSequence endpoints accept, so clients must send that
 * shape here.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Route("api/[controller]")]
[Authorize]
public class JobTargetController : ControllerBase<JobTarget>
{
    private readonly IJobTargetRepository jobTargetRepository;
    public JobTargetController(IJobTargetRepository jobTargetRepository) : base(jobTargetRepository)
    {
        this.jobTargetRepository = jobTargetRepository;
    }

    [HttpPost]
    public async Task<IList<JobTarget>> Post([FromBody] JobSequenceFilterSet filter,
                                             CancellationToken cancellationToken)
    {
        // The using declaration keeps the context alive until the awaited repository call returns,
        // then disposes it.
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobTargetRepository.GetByFilterAsync(filter, cancellationToken);
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] JobSequenceFilterSet filter,
                                                  CancellationToken cancellationToken)
    {
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobTargetRepository.CountAsync(filter, cancellationToken);
    }
}

/*
 * Gives authenticated clients two POST endpoints over JobSettings: the base route returns the
 * matching records as a list, and PostCount returns their number. Both deserialize a
 * JobSettingsFilterSet from the body and run the repository call with a
 * LoadSaveHandlersDisabledContext open.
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
public class JobSettingsController : ControllerBase<JobSettings>
{
    private readonly IJobSettingsRepository jobSettingsRepository;
    public JobSettingsController(IJobSettingsRepository jobSettingsRepository) : base(jobSettingsRepository)
    {
        this.jobSettingsRepository = jobSettingsRepository;
    }

    [HttpPost]
    public async Task<IList<JobSettings>> Post([FromBody] JobSettingsFilterSet filter,
                                               CancellationToken cancellationToken)
    {
        // Disposed at method exit, which comes only after the awaited repository call. Dropping
        // the await would end the context early.
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobSettingsRepository.GetByFilterAsync(filter, cancellationToken);
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] JobSettingsFilterSet filter,
                                          CancellationToken cancellationToken)
    {
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobSettingsRepository.CountAsync(filter, cancellationToken);
    }
}

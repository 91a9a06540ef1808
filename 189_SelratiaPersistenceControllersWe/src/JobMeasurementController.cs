/*
 * Exposes JobMeasurement queries over HTTP to authenticated callers. POST api/JobMeasurement
 * returns the rows a body filter selects, and POST api/JobMeasurement/PostCount returns how many
 * rows it selects. Both actions go through the dedicated IJobMeasurementRepository; the generic
 * repository is only handed to the base class.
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
public class JobMeasurementController : ControllerBase<JobMeasurement>
{
    private readonly IJobMeasurementRepository jobMeasurementRepository;
    public JobMeasurementController(IRepository<JobMeasurement> repository,
                                    IJobMeasurementRepository jobMeasurementRepository)
        : base(repository)
    {
        this.jobMeasurementRepository = jobMeasurementRepository;
    }

    [HttpPost]
    public async Task<IList<JobMeasurement>> Post([FromBody] JobMeasurementFilterSet filter,
                                                  CancellationToken cancellationToken)
    {
        // Declared with using var, so it is disposed when the method exits. Because the call is
        // awaited, that happens only after the query has finished.
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobMeasurementRepository.GetByFilterAsync(filter, cancellationToken);
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] JobMeasurementFilterSet filter,
                                          CancellationToken cancellationToken)
    {
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobMeasurementRepository.CountAsync(filter, cancellationToken);
    }
}

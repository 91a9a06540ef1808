/*
 * Serves filtered reads and counts of JobMeasurementData at api/JobMeasurementData, with the
 * filter taken from the JSON request body. Unlike some of the controllers beside it, this one uses
 * a single injected repository both for the base class and for its own queries.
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
public class JobMeasurementDataController : ControllerBase<JobMeasurementData>
{
    private readonly IJobMeasurementDataRepository jobMeasurementDataRepository;
    public JobMeasurementDataController(IJobMeasurementDataRepository repository):base(repository)
    {
        jobMeasurementDataRepository = repository;
    }

    [HttpPost]
    public async Task<IEnumerable<JobMeasurementData>> Post([FromBody] JobMeasurementDataFilterSet filter,
                                                            CancellationToken cancellationToken)
    {
        // The context lives until the method exits. Returning the repository task without awaiting
        // it would dispose the context while the query could still be running.
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobMeasurementDataRepository.GetByFilterAsync(filter, cancellationToken);
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] JobMeasurementDataFilterSet filter,
                                          CancellationToken cancellationToken)
    {
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobMeasurementDataRepository.CountAsync(filter, cancellationToken);
    }
}

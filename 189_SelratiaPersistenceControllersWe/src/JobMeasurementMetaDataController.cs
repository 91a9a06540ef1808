/*
 * Answers POST api/JobMeasurementMetaData with the JobMeasurementMetaData rows that match a body
 * filter, and POST api/JobMeasurementMetaData/PostCount with their count. The single injected
 * repository is passed to the base class and also kept in the field that both actions query.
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
public class JobMeasurementMetaDataController : ControllerBase<JobMeasurementMetaData>
{
    private readonly IJobMeasurementMetaDataRepository qcInstrumentInformationRepository;
    public JobMeasurementMetaDataController(IJobMeasurementMetaDataRepository repository) : base(repository)
    {
        qcInstrumentInformationRepository = repository;
    }

    [HttpPost]
    public async Task<IEnumerable<JobMeasurementMetaData>> Post(
        [FromBody] JobMeasurementMetaDataFilterSet filter,
        CancellationToken cancellationToken)
    {
        // The query runs inside this context, which is disposed when the method returns, after the
        // awaited result is available.
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await qcInstrumentInformationRepository.GetByFilterAsync(filter, cancellationToken);
    }

    /// <summary>
    /// Takes the same filter type as Post, so a client can send one body to both endpoints to get
    /// the rows and their count.
    /// </summary>
    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] JobMeasurementMetaDataFilterSet filter,
        CancellationToken cancellationToken)
    {
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await qcInstrumentInformationRepository.CountAsync(filter, cancellationToken);
    }
}

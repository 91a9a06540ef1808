/*
 * Provides filtered lookup and counting of JobMeasurementRecipe records at
 * api/JobMeasurementRecipe for authorized users. Unlike most of the entity controllers beside it,
 * it accepts the plain FilterSet rather than a type-specific filter. It receives the generic
 * repository for the base class separately from the specialised repository that runs both queries.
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
public class JobMeasurementRecipeController : ControllerBase<JobMeasurementRecipe>
{
    private readonly IJobMeasurementRecipeRepository jobMeasurementRecipeRepository;
    public JobMeasurementRecipeController(IRepository<JobMeasurementRecipe> repository,
                                          IJobMeasurementRecipeRepository jobMeasurementRecipeRepository)
        : base(repository)
    {
        this.jobMeasurementRecipeRepository = jobMeasurementRecipeRepository;
    }

    [HttpPost]
    public async Task<IList<JobMeasurementRecipe>> Post([FromBody] FilterSet filter,
                                                        CancellationToken cancellationToken)
    {
        // The context stays open for the whole awaited call and is disposed on return, so the
        // repository runs with it in place.
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobMeasurementRecipeRepository.GetByFilterAsync(filter, cancellationToken);
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] FilterSet filter, CancellationToken cancellationToken)
    {
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await jobMeasurementRecipeRepository.CountAsync(filter, cancellationToken);
    }
}

/*
 * Lets authenticated clients list the License records matching a posted LicenseFilterSet at
 * api/License and count them at api/License/PostCount. The one injected repository is both passed
 * to the base class and kept for these queries.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Selratia.Domain.DbEntities.License;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/[controller]")]
public class LicenseController : ControllerBase<License>
{
    private readonly ILicenseRepository licenseRepository;

    public LicenseController(ILicenseRepository repository) : base(repository)
    {
        licenseRepository = repository;
    }

    [HttpPost]
    public async Task<IEnumerable<License>> Post([FromBody] LicenseFilterSet filter,
                                                        CancellationToken cancellationToken)
    {
        // The context is held until the method returns. Since the call is awaited, disposal
        // follows completion of GetByFilterAsync.
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await licenseRepository.GetByFilterAsync(filter, cancellationToken);
    }

    /// <summary>
    /// Accepts the same filter as Post, so one request body yields both the rows and their total.
    /// </summary>
    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] LicenseFilterSet filter,
                                          CancellationToken cancellationToken)
    {
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await licenseRepository.CountAsync(filter, cancellationToken);
    }
}

/*
 * Returns the local service settings from ILocalServiceSettingsReadService to authenticated
 * callers through a single GET on the fixed route api/SettingsServer.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Tuples;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/SettingsServer")]
public class SettingsServerController : ControllerBase
{
    private readonly ILocalServiceSettingsReadService localServiceSettingsReadService;

    public SettingsServerController(ILocalServiceSettingsReadService localServiceSettingsReadService)
    {
        this.localServiceSettingsReadService = localServiceSettingsReadService;
    }

    [HttpGet]
    public Task<SettingsServerSettingsDto> Get(CancellationToken cancellationToken)
    {
        // The task is handed back unawaited, so no state machine is built here, and any exception
        // surfaces when ASP.NET Core awaits it.
        return localServiceSettingsReadService.GetSettingOrNullAsync(true, cancellationToken);
    }
}

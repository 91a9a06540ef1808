/*
 * Publishes Settings entities through authenticated POST endpoints under api/Settings. They return
 * either the records that match a SettingsFilterSet or just their count, both fetched from
 * ISettingsRepository.
 */
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/[controller]")]
public class SettingsController : ControllerBase<Settings>
{
    private readonly ISettingsRepository settingsRepository;

    /// <summary>
    /// The base class receives the repository, and this field keeps the settings-specific interface
    /// for the filter-set calls.
    /// </summary>
    public SettingsController(ISettingsRepository repository) : base(repository)
    {
        settingsRepository = repository;
    }

    [HttpPost]
    public async Task<IEnumerable<Settings>> Post(
        [FromBody] SettingsFilterSet filter,
        CancellationToken cancellationToken)
    {
        // Both endpoints wrap the repository call the same way, so a change to the scope here
        // should be mirrored in PostCountAsync.
        using (new LoadSaveHandlersDisabledContext())
        {
            return await settingsRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] SettingsFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await settingsRepository.CountAsync(filter, cancellationToken);
        }
    }
}

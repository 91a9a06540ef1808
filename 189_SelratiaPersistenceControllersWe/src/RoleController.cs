/*
 * Lets authenticated callers query roles. A POST with a RoleFilterSet body returns the matching
 * Role entities, and a POST to PostCount returns how many match, each through IRoleRepository.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/[controller]")]
public class RoleController : ControllerBase<Role>
{
    private readonly IRoleRepository roleRepository;

    /// <summary>
    /// The repository goes to the base class and is also kept here under its role-specific
    /// interface.
    /// </summary>
    public RoleController(IRoleRepository repository) : base(repository)
    {
        roleRepository = repository;
    }

    /// <summary>
    /// ASP.NET Core binds the CancellationToken to the request's abort signal, so a dropped client
    /// can cancel the query.
    /// </summary>
    [HttpPost]
    public async Task<IEnumerable<Role>> Post(
        [FromBody] RoleFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await roleRepository.GetByFilterAsync(filter, cancellationToken);
        }
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync(
        [FromBody] RoleFilterSet filter,
        CancellationToken cancellationToken)
    {
        using (new LoadSaveHandlersDisabledContext())
        {
            return await roleRepository.CountAsync(filter, cancellationToken);
        }
    }
}

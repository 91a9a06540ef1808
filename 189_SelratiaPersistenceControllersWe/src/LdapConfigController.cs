/*
 * Reads LdapConfig records for authenticated users. POST api/LdapConfig returns the records
 * matching a generic FilterSet, and POST api/LdapConfig/PostCount returns their count. Each call
 * runs inside a LoadSaveHandlersDisabledContext.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

[Authorize]
[Route("api/[controller]")]
public class LdapConfigController : ControllerBase<LdapConfig>
{
    private readonly ILdapConfigRepository repository;
    public LdapConfigController(ILdapConfigRepository repository) : base(repository)
    {
        this.repository = repository;
    }

    [HttpPost]
    public async Task<IEnumerable<LdapConfig>> Post([FromBody] FilterSet filter,
                                                    CancellationToken cancellationToken)
    {
        using var ctx = new LoadSaveHandlersDisabledContext();
        // Listing uses the injected ILdapConfigRepository field, while counting below uses the
        // base class's Repository member.
        return await repository.GetByFilterAsync(filter, cancellationToken);
    }

    [HttpPost("PostCount")]
    public async Task<int> PostCountAsync([FromBody] FilterSet filter,
                                          CancellationToken cancellationToken)
    {
        // The context is disposed at method exit, after the awaited count has completed.
        using var ctx = new LoadSaveHandlersDisabledContext();
        return await Repository.CountAsync(filter, cancellationToken);
    }
}

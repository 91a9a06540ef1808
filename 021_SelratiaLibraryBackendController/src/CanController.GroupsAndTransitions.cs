using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

/// <summary>
/// The route resolves to api/v1/Can. UserGroups is served by both GET (OIDs in the query) and POST
/// (OIDs in the body), for lists of different lengths.
/// </summary>
public partial class CanController
{
    /// <summary>
    /// For every user group, the system checks whether the user is a member or not.
    /// </summary>
    [HttpGet("UserGroups")]
    [ProducesResponseType(200)]
    public Task<Dictionary<Guid, bool>> GetUserGroupsAsync([FromQuery] IList<Guid>? userGroupOids)
    {
        // A new empty dictionary is created on every call, so callers never share one instance.
        return Task.FromResult(new Dictionary<Guid, bool>());
    }
    
    /// <summary>
    /// For every user group, the system checks whether the user is a member or not.
    /// </summary>
    [HttpPost("UserGroups")]
    [ProducesResponseType(200)]
    public Task<Dictionary<Guid, bool>> PostUserGroupsAsync([FromBody] List<Guid> userGroupOids)
    {
        return Task.FromResult(new Dictionary<Guid, bool>());
    }

    /// <summary>
    /// Gets all allowed LifeCycle transitions that the user is allowed to initiate
    /// as well as all users that can approve the transition (if applicable for the
    /// requested transition)
    /// </summary>
    [HttpGet("LifeCycleTransition/{Oid}")]
    [ProducesResponseType(200)]
    public Task<Dictionary<LifeCycleStatusEnum?, List<LifeCycleTransitionDefinitionDto>?>> LifeCycleTransitions(Guid oid)
    {
        // The dictionary key is the nullable LifeCycleStateEnum, and each entry holds the
        // transition definitions for that state.
        return Task.FromResult<Dictionary<LifeCycleStatusEnum?, List<LifeCycleTransitionDefinitionDto>?>>(null);
    }
}

using Selratia.Library.Backend.Abstractions.Dto;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

/// <summary>
/// The full path is api/v1/Cfx3Object/Cfx3Objects/Post, because the action template is appended to
/// the controller route.
/// </summary>
public partial class Cfx3ObjectController
{
    /// <summary>
    /// Batch transfer of CFX-3 objects between the Backend and other consuming services.
    /// </summary>
    [HttpPost("Cfx3Objects/Post")]
    [ProducesResponseType(200)]
    public Task Post([FromBody] Cfx3ObjectCollectionDto cfx3ObjectListDto)
    {
        return Task.CompletedTask;
    }
}

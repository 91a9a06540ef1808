using Selratia.ColorHub.Abstractions.Dtos;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Abstractions.Controller;

/// <summary>
/// Api endpoints to get data from Selratia and deliver it to services
/// </summary>
[Route(ControllerRoute)]
[Produces("application/json")]
[ApiController]
public abstract class DispatchShadesControllerBase
{
    /// <summary>
    /// Unlike the other dispatch bases, the batch action here is grouped under ConnectorApi rather
    /// than PrivatePush.
    /// </summary>
    public const string ControllerRoute = "api/v1/dispatch-shades"; 
    
    public const string BatchMethodRoute = "batch";

    /// <summary>
    /// Composes to "api/v1/dispatch-shades/batch".
    /// </summary>
    public const string FullBatchMethodRoute = ControllerRoute + "/" + BatchMethodRoute;
    
    /// <summary>
    /// Batch endpoint to dispatch color shade
    /// </summary>
    /// <param name="shades"></param>
    /// <returns></returns>
    [HttpPost(BatchMethodRoute)]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = ControllerGroups.ConnectorApi)]
    public abstract Task<ActionResult<PosShadeDto[]>> Batch(PosShadeDto[] shades);
}

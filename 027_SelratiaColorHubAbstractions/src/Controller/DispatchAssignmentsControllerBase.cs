using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Abstractions.Controller;

/// <summary>
/// Api endpoints to dispatch data from Selratia to services 
/// </summary>
[Route(ControllerRoute)]
[Produces("application/json")]
[ApiController]
public abstract class DispatchAssignmentsControllerBase
{
    /// <summary>
    /// Class route and action route are kept as constants so callers can build the full path from
    /// them.
    /// </summary>
    public const string ControllerRoute = "api/v1/dispatch-assignments"; 
    
    public const string BatchMethodRoute = "batch";

    /// <summary>
    /// Composes to "api/v1/dispatch-assignments/batch", matching the route the Batch action gets
    /// from the attributes.
    /// </summary>
    public const string FullBatchMethodRoute = ControllerRoute + "/" + BatchMethodRoute;
    
    /// <summary>
    /// Batch endpoint to dispatch assignment
    /// </summary>
    /// <param name="assignments"></param>
    /// <returns></returns>
    [HttpPost(BatchMethodRoute)]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = ControllerGroups.PrivatePush)]
    public abstract Task<ActionResult<Dtos.ColorAssignmentDpo[]>> Batch(Dtos.ColorAssignmentDpo[] assignments);
}

using Selratia.ColorHub.Abstractions.Dtos;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Abstractions.Controller;

/// <summary>
/// Api endpoints to get data from Selratia and deliver it to services
/// </summary>
[Route(ControllerRoute)]
[Produces("application/json")]
[ApiController]
public abstract class DispatchRecipesControllerBase
{
    /// <summary>
    /// Changing this also changes FullBatchMethodRoute, which callers use to reach the batch
    /// action.
    /// </summary>
    public const string ControllerRoute = "api/v1/dispatch-recipes"; 
    
    public const string BatchMethodRoute = "batch";

    /// <summary>
    /// Composes to "api/v1/dispatch-recipes/batch".
    /// </summary>
    public const string FullBatchMethodRoute = ControllerRoute + "/" + BatchMethodRoute;
    
    /// <summary>
    /// Batch endpoint to dispatch recipe
    /// </summary>
    /// <param name="recipes"></param>
    /// <returns></returns>
    [HttpPost(BatchMethodRoute)]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = ControllerGroups.PrivatePush)]
    public abstract Task<ActionResult<PosRecipeDto[]>> Batch(PosRecipeDto[] recipes);
}

/*
 * Shared base for the API controllers: JSON output, authorization required, and the user group
 * scope filter resolved from DI.
 */
using Selvera.Evaluation.API.Internal.Filters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selvera.Evaluation.API.Internal.Controllers;

[ApiController]
[Route("api/[controller]")]
[Produces("application/json")]
[Authorize]
[ServiceFilter(typeof(UserGroupScopeActionFilter))]
public class BaseEvaluationController : ControllerBase
{
}

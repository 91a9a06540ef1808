/*
 * Exposes an authorized JSON POST endpoint at api/Standard/StandardsDetails that takes a list of
 * standard ids in the body and returns the standard service's detail records for them.
 */
using Selratia.Specify.Application.Dtos;
using Selratia.Specify.Application.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Specify.API.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]")]
    [Produces("application/json")]
    public class StandardController : ControllerBase
    {
        private readonly IStandardService standardService;

        public StandardController(IStandardService standardService)
        {
            this.standardService = standardService;
        }

        [HttpPost("StandardsDetails")]
        public async Task<ActionResult<IList<StandardDetailDto>>> GetStandardsDetails([FromBody] IList<Guid> standardIds, CancellationToken cancellationToken)
        {
            try
            {
                return new ActionResult<IList<StandardDetailDto>>(await standardService.GetStandardsDetails(standardIds));
            }
            catch (Exception ex)
            {
                // Any exception from the service becomes a 400 response whose body is just the
                // exception message, so a failure inside the service reaches the caller as a bad
                // request rather than a server error.
                return BadRequest(ex.Message);
            }

        }
    }
}

/*
 * Answers GET api/v1/Ping with the fixed string pong.
 */
using Selratia.Framework.DependencyInjection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers
{
    /// <summary>
    /// Unlike the other controllers, this class has no Authorize attribute, so it adds no
    /// authorization requirement of its own.
    /// </summary>
    [Route("api/v1/[controller]")]
    [ApiController]
    public class PingController
    {
        #region Public methods

        [HttpGet]
        [ProducesResponseType(200)]
        public string Ping()
        {
            return "pong";
        }
        #endregion
    }
}

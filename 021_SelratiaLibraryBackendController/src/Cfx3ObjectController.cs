/*
 * Hands the cxf3Content query value to the injected facade's ReadFile and returns the result as a
 * list of Cxf3ObjectDto. The whole request runs synchronously.
 */
using System.Collections.Generic;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Facades;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers
{
    [Authorize]
    [Produces("application/json")]
    [Route("api/v1/[controller]")]
    [ApiController]
    public partial class Cfx3ObjectController
    {
        #region Fields

        private readonly Cxf3ObjectFacade cfx3ObjectFacade;

        #endregion

        #region Constructor

        public Cfx3ObjectController(
            Cxf3ObjectFacade cfx3ObjectFacade)
        {
            this.cfx3ObjectFacade = cfx3ObjectFacade;
        }

        #endregion
        #region Public methods

        /// <summary>
        /// As a GET action with a string parameter, the content travels in the query string. Its
        /// size is therefore bounded by the request-line limit the server enforces.
        /// </summary>
        [HttpGet("ReadFile")]
        [ProducesResponseType(200)]
        public IList<Cxf3ObjectDto> ReadFile(string cxf3Content)
        {
            var obj = cfx3ObjectFacade.ReadFile(cxf3Content);

            return obj.ToDto();

        }
        #endregion
    }
}

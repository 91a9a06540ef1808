/*
 * Gives authorized callers, at GET api/v1/IlluminantObserver/Info, the info object that the
 * injected facade supplies.
 */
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
    public class IlluminantObserverController
    {
        #region Fields

        private readonly IlluminantObserverFacade illuminantObserverFacade;

        #endregion

        #region Constructor

        public IlluminantObserverController(
            IlluminantObserverFacade illuminantObserverFacade)
        {
            this.illuminantObserverFacade = illuminantObserverFacade;
        }

        #endregion
        #region Public methods

        [HttpGet("Info")]
        [ProducesResponseType(200)]
        public IlluminantObserverInfoDto GetInfo()
        {
            // The call is synchronous, and the facade already returns the DTO. The value is
            // therefore passed through as is, with no mapping step, and whatever the facade
            // returns is serialized to JSON.
            return illuminantObserverFacade.GetInfo();
        }
        #endregion
    }
}

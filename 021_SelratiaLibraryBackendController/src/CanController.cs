/*
 * Answers authorized GET requests to api/v1/Can/Detail with a JSON list of can detail DTOs.
 */
using System;
using System.Collections.Generic;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Adapters.Facades;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers
{
    [Authorize]
    [Produces("application/json")]
    [Route("api/v1/[controller]")]
    [ApiController]
    public partial class CanController
    {
        #region Public methods

        [HttpGet("Detail")]
        [ProducesResponseType(200)]
        public IList<CanDetailDto> GetDetails(Guid oid)
        {
            // Each call builds a new, empty list, so callers receive [] and not null.
            return new List<CanDetailDto>();
        }
        #endregion
    }
}

/*
 * Serves GET api/v1/ColormatchTemplate/Detail to authorized callers as a JSON list of colormatch
 * template details.
 */
using System;
using System.Collections.Generic;
using Selratia.Library.Backend.Abstractions.Dto;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers
{
    [Authorize]
    [Produces("application/json")]
    [Route("api/v1/[controller]")]
    [ApiController]
    public partial class ColormatchTemplateController
    {
        #region Public methods

        [HttpGet("Detail")]
        [ProducesResponseType(200)]
        public IList<ColormatchTemplateDetailDto> GetDetails(Guid oid)
        {
            // Every call yields a new, empty list, so the JSON response is an empty array.
            return new List<ColormatchTemplateDetailDto>();
        }
        #endregion
    }
}

/*
 * Returns color quality template details to authorized callers, either for one oid or for a list
 * of oids. It does this by forwarding to the injected template search facade. The facade already
 * yields DTOs, so no mapping step runs here, and each facade task is returned without being
 * awaited.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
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
    public partial class ColorQualityTemplateController
    {
        #region Fields

        private readonly ColorQualityTemplateSearchFacade colorQualityTemplateSearchFacade;

        #endregion

        #region Constructor

        public ColorQualityTemplateController(
            ColorQualityTemplateSearchFacade colorQualityTemplateSearchFacade)
        {
            this.colorQualityTemplateSearchFacade = colorQualityTemplateSearchFacade;
        }

        #endregion
        #region Public methods

        [HttpGet("Detail")]
        [ProducesResponseType(200)]
        public Task<ColorQualityTemplateDetailDto> GetDetailsAsync(Guid oid)
        {
            return colorQualityTemplateSearchFacade.GetDetailsAsync(oid);
        }

        [HttpGet("MultipleDetail")]
        [ProducesResponseType(200)]
        public Task<IList<ColorQualityTemplateDetailDto>> GetMultipleDetailsAsync(IList<Guid> oids)
        {
            return colorQualityTemplateSearchFacade.GetMultipleDetailsAsync(oids);
        }

        /// <summary>
        /// GET and POST on the MultipleDetail route both end in the same facade call with the oids
        /// list. A change to how one route handles oids must be repeated in the other to keep them
        /// equivalent.
        /// </summary>
        [HttpPost("MultipleDetail")]
        [ProducesResponseType(200)]
        public Task<IList<ColorQualityTemplateDetailDto>> RetrieveMultipleDetailsAsync(IList<Guid> oids)
        {
            return colorQualityTemplateSearchFacade.GetMultipleDetailsAsync(oids);
        }

        #endregion
    }
}

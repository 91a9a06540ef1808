/*
 * Lists colorant sets, or returns one set's details, to authorized callers. Spectra are included
 * only when includeSpectra is true in the query; the flag defaults to false and is passed to the
 * injected facade unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
using Selratia.Library.Backend.Adapters.Facades;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers
{
    [Authorize]
    [Produces("application/json")]
    [Route("api/v1/[controller]")]
    [ApiController]
    public partial class ColorantSetController
    {
        #region Fields

        private readonly ColorantSetSearchFacade colorantSetFacade;

        #endregion

        #region Constructor

        public ColorantSetController(
            ColorantSetSearchFacade colorantSetFacade)
        {
            this.colorantSetFacade = colorantSetFacade;
        }

        #endregion
        #region Public methods

        [HttpGet("List")]
        [ProducesResponseType(200)]
        public async Task<IList<ColorantSetDetailDto>> List(bool includeSpectra = false)
        {
            // Each facade result is mapped to a detail DTO one by one, and the sequence is
            // materialized with ToList, so the response holds a concrete list.
            return (await colorantSetFacade.SearchAsync(includeSpectra)).Select(o => { return o.ToDto(); }).ToList();
        }

        [HttpGet("Detail")]
        [ProducesResponseType(200)]
        public async Task<ColorantSetDetailDto> GetDetailsAsync(Guid oid, bool includeSpectra = false)
        {
            // No mapping is needed here because the facade already returns the DTO type.
            return await colorantSetFacade.GetDetailsAsync(oid, includeSpectra);
        }

        #endregion
    }
}

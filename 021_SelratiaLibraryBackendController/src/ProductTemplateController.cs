/*
 * Serves product templates to authorized callers, both through the injected product template
 * facade. GET ProductTemplates returns headers for all templates, and GET Detail returns one
 * template by oid.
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
    public class ProductTemplateController
    {
        #region Fields

        private readonly ProductTemplateFacade productTemplateFacade;

        #endregion

        #region Constructor

        public ProductTemplateController(
            ProductTemplateFacade productTemplateFacade)
        {
            this.productTemplateFacade = productTemplateFacade;
        }

        #endregion
        #region Public methods

        [HttpGet("ProductTemplates")]
        [ProducesResponseType(200)]
        public async Task<List<ProductTemplateHeaderDto>> GetAsync()
        {
            // Each template from GetAllAsync is mapped to a header DTO, and the results are
            // collected with ToList. An empty facade result yields an empty array.
            return (await productTemplateFacade.GetAllAsync()).Select(o => { return o.ToDto(); }).ToList();
        }

        [HttpGet("Detail")]
        [ProducesResponseType(200)]
        public async Task<ProductTemplateDetailDto> GetDetailsAsync(Guid oid)
        {
            // The facade returns the detail DTO itself, so it is passed through.
            return await productTemplateFacade.GetDetailsAsync(oid);
        }

        #endregion
    }
}

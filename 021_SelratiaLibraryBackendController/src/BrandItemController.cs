/*
 * Publishes, as JSON at api/v1/BrandItem/CustomPropertiesDefinitions, the custom property
 * definitions for brand items, to authorized callers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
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
    public class BrandItemController
    {
        #region Fields

        private readonly PropertyFacade propertyFacade;

        #endregion

        #region Constructor

        public BrandItemController(
            PropertyFacade propertyFacade)
        {
            this.propertyFacade = propertyFacade;
        }

        #endregion
        #region Public methods

        [HttpGet("CustomPropertiesDefinitions")]
        [ProducesResponseType(Microsoft.AspNetCore.Http.StatusCodes.Status200OK)]
        public async Task<List<CustomPropertyDefinitionDto>> CustomPropertiesDefinitionsAsync()
        {
            // Brand item definitions are read through PropertyTypesForSkusAsync, not a brand-item
            // method, so changing this call changes what the endpoint reports. The result is
            // converted to the DTO list before it is returned.
            var searchResult =
                await propertyFacade.PropertyTypesForSkusAsync();
            return searchResult.ToDto();
        }
        #endregion
    }
}

/*
 * Serves brand search and the brand custom property definitions as JSON GET endpoints under
 * api/v1/Brand, for authorized callers. Each action passes its input to one of the two facades
 * received in the constructor. It then converts the facade's result to the declared DTO list with
 * ToDto. The controller holds no other state.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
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
    public partial class BrandController
    {
        #region Fields

        private readonly BrandSearchFacade brandSearchFacade;

        private readonly PropertyFacade propertyFacade;

        #endregion

        #region Constructor

        public BrandController(
            BrandSearchFacade brandSearchFacade,
            PropertyFacade propertyFacade)
        {
            this.brandSearchFacade = brandSearchFacade;
            this.propertyFacade = propertyFacade;
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Query values go to the facade by position, so the argument order below must match the
        /// facade signature. The four dates share a type, and so do the two statuses, so a swap
        /// still compiles and silently moves a filter. Under ApiController, a request missing
        /// standardName or customProperties fails model validation with a 400 before this body
        /// runs. When the query has no paging values, the facade gets pageSize 100 and pageNumber
        /// 1.
        /// </summary>
        [HttpGet("Search")]
        [ProducesResponseType(200)]
        public async Task<List<BrandSearchResultDto>> SearchAsync(
            [Required] System.Guid oid,
            string? name,
            string? id,
            LifeCycleStatusEnum? status,
            LifeCycleStatusEnum? subBrandStatus,
            [Required] string standardName,
            System.DateTime? creationDateStart,
            System.DateTime? creationDateEnd,
            System.DateTime? modificationDateStart,
            System.DateTime? modificationDateEnd,
            [Required] string customProperties,
            [Required] int pageSize = 100,
            [Required] int pageNumber = 1)
        {
            var searchResult =
                await brandSearchFacade.SearchAsync(
                    oid,
                    name,
                    id,
                    status,
                    subBrandStatus,
                    standardName,
                    creationDateStart,
                    creationDateEnd,
                    modificationDateStart,
                    modificationDateEnd,
                    customProperties,
                    pageSize, pageNumber);
            return searchResult.ToDto();
        }

        /// <summary>
        /// Brand definitions come from PropertyTypesForBrandAsync. The same property facade serves
        /// SKUs and color quality jobs through other methods in their own controllers.
        /// </summary>
        [HttpGet("CustomPropertiesDefinitions")]
        [ProducesResponseType(Microsoft.AspNetCore.Http.StatusCodes.Status200OK)]
        public async Task<List<CustomPropertyDefinitionDto>> CustomPropertiesDefinitionsAsync()
        {
            var searchResult =
                await propertyFacade.PropertyTypesForBrandAsync();

            return searchResult.ToDto();
        }
        #endregion
    }
}

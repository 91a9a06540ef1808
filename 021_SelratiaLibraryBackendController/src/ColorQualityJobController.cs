/*
 * Exposes color quality jobs over authorized JSON endpoints under api/v1/ColorQualityJob. It
 * offers a filtered, paged search, lookups of jobs by template and brand item, and the job custom
 * property definitions. Search and lookups go to the injected job search facade, and definitions
 * go to the shared property facade. Each facade result is turned into the declared DTO list with
 * ToDto. The single-pair lookup takes its two ids from the query string, while the multi-pair
 * lookup is a POST that reads both id lists from a JSON body.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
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
    public partial class ColorQualityJobController
    {
        #region Fields

        private readonly ColorQualityJobSearchFacade colorQualityJobSearchFacade;

        private readonly PropertyFacade propertyFacade;

        #endregion

        #region Constructor

        public ColorQualityJobController(
            ColorQualityJobSearchFacade colorQualityJobSearchFacade,
            PropertyFacade propertyFacade)
        {
            this.colorQualityJobSearchFacade = colorQualityJobSearchFacade;
            this.propertyFacade = propertyFacade;
        }

        #endregion
        #region Public methods

        /// <summary>
        /// All filters are optional: nullable values and absent strings reach the facade as null.
        /// </summary>
        [HttpGet("Search")]
        [ProducesResponseType(200)]
        public async Task<List<ColorQualityJobSearchResultDto>> SearchAsync(
            string? name,
            string? id,
            Guid? brandOid,
            Guid? subBrandOid,
            string? sku,
            string? targetName,
            string? targetId,
            Guid? userGroupOid,
            double? cieL,
            double? cieA,
            double? cieB,
            double? deltaE,
            double? deltaE00,
            System.DateTime? creationDateStart,
            System.DateTime? creationDateEnd,
            System.DateTime? modificationDateStart,
            System.DateTime? modificationDateEnd,
            string? customProperties,
            [Required] int pageSize = 100,
            [Required] int pageNumber = 1)
         {
            // Arguments are passed by position, so their order must track the facade signature
            // exactly. cieL, cieA, cieB, deltaE and deltaE00 are all double?, and the four dates
            // are all DateTime?, so a swap compiles and silently moves a filter. With no paging
            // values in the query, the facade receives pageSize 100 and pageNumber 1.
            var searchResult =
                    await colorQualityJobSearchFacade.SearchAsync(name, 
                                                                  id,
                                                                  brandOid, 
                                                                  subBrandOid,
                                                                  sku,
                                                                  targetName,
                                                                  targetId,
                                                                  userGroupOid,
                                                                  cieL,
                                                                  cieA,
                                                                  cieB,
                                                                  deltaE,
                                                                  deltaE00, 
                                                                  creationDateStart,
                                                                  creationDateEnd,
                                                                  modificationDateStart,
                                                                  modificationDateEnd,
                                                                  customProperties,
                                                                  pageSize,
                                                                  pageNumber);
             return searchResult.ToDto();
         }

        /// <summary>
        /// Definitions come from PropertyTypesForColorQualityAsync, the color quality counterpart
        /// of the brand and SKU lookups.
        /// </summary>
        [HttpGet("CustomPropertiesDefinitions")]
        [ProducesResponseType(Microsoft.AspNetCore.Http.StatusCodes.Status200OK)]
        public async Task<List<CustomPropertyDefinitionDto>> CustomPropertiesDefinitionsAsync()
        {
            var searchResult =
                await propertyFacade.PropertyTypesForColorQualityAsync();

            return searchResult.ToDto();
        }

        [HttpGet("Detail")]
        [ProducesResponseType(200)]
        public Task<ColorQualityJobDetailDto> GetDetailsAsync(Guid oid)
        {
            return Task.FromResult<ColorQualityJobDetailDto>(null);
        }

        /// <summary>
        /// Both ids are bound from the query string. The facade's matches for that one template and
        /// brand item pair are mapped to the same search result DTO that Search returns.
        /// </summary>
        [HttpGet("SearchByBrandItemAndTemplate")]
        [ProducesResponseType(200)]
        public async Task<List<ColorQualityJobSearchResultDto>> SearchByBrandItemAndTemplateAsync(Guid colorQualityTemplateOid, Guid brandItemOid)
        {
            var colorQualityJobs = await colorQualityJobSearchFacade.SearchJobsByTemplateAndBrandItemAsync(colorQualityTemplateOid, brandItemOid);

            return colorQualityJobs.ToDto();
        }

        /// <summary>
        /// A POST is used here so that both id lists travel in the JSON request body rather than
        /// the query string.
        /// </summary>
        [HttpPost("SearchByBrandItemsAndTemplates")]
        [ProducesResponseType(200)]
        public async Task<List<ColorQualityJobsByTemplateAndBrandItemDto>> SearchByBrandItemsAndTemplatesAsync(
            [FromBody] ColorQualityJobsByBrandItemsAndTemplatesRequestDto request)
        {
            // Either list may be missing or null in the body; each is replaced with an empty
            // array, so the facade never receives null. For example, a body holding only
            // brandItemOids reaches the facade with those ids and an empty template array.
            var colorQualityTemplateOids = request.ColorQualityTemplateOids ?? Array.Empty<Guid>();
            var brandItemOids = request.BrandItemOids ?? Array.Empty<Guid>();

            var colorQualityJobs = await colorQualityJobSearchFacade.SearchJobsByTemplatesAndBrandItemsAsync(colorQualityTemplateOids, brandItemOids);

            return colorQualityJobs.ToDto();
        }

        #endregion
    }
}

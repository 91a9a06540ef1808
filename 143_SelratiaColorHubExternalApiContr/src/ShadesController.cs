/*
 * Serves shade lookup, search, SKU update and bulk creation for external callers. Actions whose
 * route carries a platform segment write it into the platform provider before delegating to the
 * shade service. The collection-based routes and the getByIds action call the service without
 * setting a platform. Pushing shades is a pipeline: the mapper turns incoming DTOs into color
 * DTOs, the validator checks names and SKUs for uniqueness, and the create service stores them. A
 * duplicate-name exception from that pipeline becomes a 400 response.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.Pagination;
using Selratia.ColorHub.ApiExporter.Adapters;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.Architecture;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.ExternalApi.Controllers.RestControllers;

/// <summary>
/// Public API for external consumption
/// </summary>
[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
[Produces("application/json")]
public class ShadesController(ILogger<ShadesController> logger, IColibriPlatformProvider platformProvider,
      IShadeService shadeService,
      ISelratiaColorValidatorService selratiaColorValidatorService,
      ShadeColorMapper shadeColorMapper,
      IShadeCreateService shadeCreateService) : ControllerBase
{
   private readonly ILogger<ShadesController> logger = logger;
   private readonly IColibriPlatformProvider platformProvider = platformProvider;
   private readonly ISelratiaColorValidatorService selratiaColorValidatorService = selratiaColorValidatorService;
   private readonly ShadeColorMapper shadeColorMapper = shadeColorMapper;
   private readonly IShadeService shadeService = shadeService;
   private readonly IShadeCreateService shadeCreateService = shadeCreateService;

   [HttpGet("{platform}/shadesBulk")]
   [ProducesResponseType(200)]
   [ProducesResponseType(401)]
   [ProducesResponseType(500)]
   [ApiExplorerSettings(GroupName = "publicRetrieve")]
#pragma warning disable S6967
   public async Task<IList<PosShadeDto>> GetShades(string platform, [FromQuery] string collectionName)
   {
      if (this.logger.IsEnabled(LogLevel.Debug))
      {
         this.logger.LogDebug("get shades from collection {CollectionName}", collectionName);
      }

      // The provider is set before the lookup so that the lookup runs after the platform from the
      // route is in place.
      this.platformProvider.SetPlatformId(platform);

      IList<PosShadeDto> shades = await this.shadeService.GetAllShadesByCollectionName(collectionName);
      return shades;
   }

   [HttpGet("{platform}/shades/{id}")]
   [ProducesResponseType(200)]
   [ProducesResponseType(401)]
   [ProducesResponseType(500)]
   [ApiExplorerSettings(GroupName = "publicRetrieve")]
   public async Task<PosShadeDto> GetShade(string platform, Guid id)
   {
      if (this.logger.IsEnabled(LogLevel.Debug))
      {
         this.logger.LogDebug("get shade {Id}", id);
      }

      this.platformProvider.SetPlatformId(platform);

      PosShadeDto shade = await this.shadeService.GetShadeById(id);
      return shade;
   }

   [HttpPost("{platform}/getByIds")]
   [ProducesResponseType(200)]
   [ProducesResponseType(401)]
   [ProducesResponseType(500)]
   [ApiExplorerSettings(GroupName = "publicRetrieve")]
   public async Task<IList<ShadeRgbDto>> GetShades(List<Guid> shadeIds)
   {
      IList<ShadeRgbDto> retrieveTask = await this.shadeService.GetShadesByIds(shadeIds);
      return retrieveTask;
   }

   [HttpPatch("{platform}")]
   [ProducesResponseType(200)]
   [ProducesResponseType(401)]
   [ProducesResponseType(500)]
   [ApiExplorerSettings(GroupName = "publicPush")]
#pragma warning disable S6967
   public async Task<PosShadeDto> UpdateShade(string platform, PosShadeUpdateDto shadeUpdateDto)
   {
      Check.ArgumentNullCheck(shadeUpdateDto, nameof(shadeUpdateDto), nameof(UpdateShade));

      if (this.logger.IsEnabled(LogLevel.Debug))
      {
         this.logger.LogDebug("update shade {Id}", shadeUpdateDto.Id);
      }

      this.platformProvider.SetPlatformId(platform);

      // The updated shade DTO from the service is returned as the response body.
      PosShadeDto result = await this.shadeService.UpdateShade(shadeUpdateDto.Id, shadeUpdateDto.NewSku);
      return result;
   }

   [HttpPost("{platform}/search")]
   [ProducesResponseType(200)]
   [ProducesResponseType(401)]
   [ProducesResponseType(500)]
   [ApiExplorerSettings(GroupName = "publicRetrieve")]
   public async Task<IList<PosShadeDto>> SearchShades(string platform, PosShadeSearchDto searchDto)
   {
      Check.ArgumentNullCheck(searchDto, nameof(searchDto), nameof(SearchShades));

      if (this.logger.IsEnabled(LogLevel.Debug))
      {
         this.logger.LogDebug("search shades");
      }

      this.platformProvider.SetPlatformId(platform);

      // The filter arguments are positional (recipe ids, SKUs, color ids, name, custom property
      // value) and must keep the constructor's order.
      var filter = new ShadeSearchFilter(
         searchDto.RecipeIds,
         searchDto.ShadeSkus,
         searchDto.ColorIds,
         searchDto.ShadeName,
         searchDto.CustomPropertyValue);

      IList<PosShadeDto> shades = await this.shadeService.FindShades(filter);

      return shades;
   }

   [HttpGet]
   [Route("collections/{id}/shades")]
   [ProducesResponseType(200)]
   [ProducesResponseType(401)]
   [ProducesResponseType(500)]
   [Produces("application/json")]
   [ApiExplorerSettings(GroupName = "publicRetrieve")]
   public async Task<IList<ShadeRgbDto>> GetListOfShadesForCollection(string id)
   {
      // Guid.Parse throws FormatException for text that is not a GUID, and nothing here catches
      // it. This differs from the typed Guid parameters elsewhere in this class.
      Guid idGuid = Guid.Parse(id);
      var list = await this.shadeService.GetAllShadesByCollectionId(idGuid);
      return list;
   }

   [HttpPost]
   [Route("shadesInCollections")]
   [ProducesResponseType(200)]
   [ProducesResponseType(401)]
   [ProducesResponseType(500)]
   [Produces("application/json")]
   [ApiExplorerSettings(GroupName = "publicRetrieve")]
   public async Task<InfiniteScrollPaginationResultDto<ShadeRgbSummaryDto>> GetAllShadesInCollections(InfiniteScrollPaginationFilteringDto dto)
   {
      // The whole paging DTO is handed to the service, which produces the result page.
      InfiniteScrollPaginationResultDto<ShadeRgbSummaryDto> list = await this.shadeService.GetAllShadesInCollectionsPaginated(dto);
      return list;
   }

   [HttpPost]
   [Route("collections/{collectionId}/shades/push")]
   [ProducesResponseType(200)]
   [ProducesResponseType(400)]
   [ProducesResponseType(401)]
   [ProducesResponseType(500)]
   [Produces("application/json")]
   [ApiExplorerSettings(GroupName = "publicPush")]
   public async Task<ActionResult<PosShadeCreationResponseDto>> PushShades(Guid collectionId,
      IList<CreateShadeDto> shadeDtos)
   {
      try
      {
         // Mapping is awaited first, so both uniqueness checks run on the mapped list before
         // CreateShades is called.
         var selratiaColorsDto = await this.shadeColorMapper.Map(shadeDtos);
         this.selratiaColorValidatorService.EnsureUniqueNames(selratiaColorsDto);
         this.selratiaColorValidatorService.EnsureUniqueSkus(selratiaColorsDto);

         var response = await this.shadeCreateService.CreateShades(collectionId, selratiaColorsDto);
         // The DTO converts implicitly to ActionResult and is sent as a 200 body.
         return response;
      }
      catch (DuplicateShadeNamesInCollection exception)
      {
         // Only DuplicateShadeNamesInCollection becomes a 400, with the exception message embedded
         // in the text. Any other exception, whether from mapping, either check or creation,
         // propagates.
         return BadRequest(
            $"Error: Duplicate Shade Names Detected. Each shade must have a unique name. Please rename the following shades to resolve this issue: {exception.Message}.");
      }
   }
}

/*
 * Translates search request DTOs into SearchRequest objects, runs them through SearchService and
 * maps the results with SearchMapper. Both actions build the request field by field from the same
 * DTO. They differ only in how the status, the folder and the quick-search flag are set. Any field
 * added to SearchRequestDto must be mapped in both actions to reach the service.
 */
using Selratia.BrandAndDesign.Backend.Domain.Search;
using Selratia.BrandAndDesign.Backend.Services;
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Selratia.BrandAndDesign.Backend.Adapters;

namespace Selratia.BrandAndDesign.Backend.RestControllers;

[Authorize]
[Produces("application/json")]
[ApiController]
[Route("api/v1")]
public class SearchController : ControllerBase
{
    private readonly SearchService searchService;
    private readonly ILogger<SearchController> logger;

    public SearchController(ILogger<SearchController> logger, SearchService searchService)
    {
        this.logger = logger;
        this.searchService = searchService;
    }
    /// <summary>
    /// Paging comes from PageSize and PageNumber and ordering from OrderBy, all passed through
    /// unchanged.
    /// </summary>
    [Route("{platform}/quicksearch")]
    [HttpPost]
    [ProducesResponseType(typeof(SearchResponseDto),200)]
    public async Task<ActionResult<List<SearchResponseDto>>> QuickSearch(string platform, [FromBody]SearchRequestDto body, CancellationToken cancellationToken = default)
    {
        // IsEnabled guards the debug log, so the call is skipped unless debug logging is on.
        if (logger.IsEnabled(LogLevel.Debug))
            logger.LogDebug("quick search");
      
        // Named arguments carry the mapping; the DTO's CieDeltaE and CieDeltaE00 become deltaE and
        // deltaE00, and Properties becomes searchCustomProperties. Status and folderOid are fixed
        // to null and quickSearch to true, so a quick search ignores any Status or FolderOid the
        // client sends.
        var results = await searchService.SearchAsync(
            new SearchRequest(
                searchBrand: body.SearchBrands,
                searchSubBrand: body.SearchSubBrands,
                searchBrandItem: body.SearchBrandItems,
                name: body.Name,
                id: body.Id,
                cieL: body.CieL,
                cieA: body.CieA,
                cieB: body.CieB,
                deltaE: body.CieDeltaE,
                deltaE00: body.CieDeltaE00,
                status: null,
                folderOid: null,
                standardName: body.StandardName,
                standardId: body.StandardId,
                description: body.Description,
                brandItemOid: body.BrandItemOid,
                brandOid: body.BrandOid,
                groupOid: body.GroupOid,
                modificationDateAfter: body.ModificationDateAfter,
                modificationDateBefore: body.ModificationDateBefore,
                creationDateAfter: body.CreationDateAfter,
                creationDateBefore: body.CreationDateBefore,
                searchCustomProperties: body.Properties,
                pageSize: body.PageSize, 
                pageNumber: body.PageNumber,
                quickSearch: true,
                orderBy: body.OrderBy
            ),
            cancellationToken);

        // SearchMapper turns the service results into the list of response DTOs returned as the
        // body.
        return SearchMapper.Map(results);
    }

    [Route("{platform}/search")]
    [HttpPost]
    [ProducesResponseType(typeof(SearchResponseDto),200)]
    public async Task<ActionResult<List<SearchResponseDto>>> Search(string platform, [FromBody] SearchRequestDto body, CancellationToken cancellationToken = default)
    {
        // The same debug guard as in QuickSearch.
        if (logger.IsEnabled(LogLevel.Debug))
            logger.LogDebug("search");
      
        // Status and FolderOid come from the body here, so a full search can filter by them, and
        // quickSearch is false. Otherwise the mapping matches QuickSearch argument for argument.
        var results = await searchService.SearchAsync(
             new SearchRequest(
                 searchBrand: body.SearchBrands,
                 searchSubBrand: body.SearchSubBrands,
                searchBrandItem: body.SearchBrandItems,
                 name: body.Name,
                 id: body.Id,
                 cieL: body.CieL,
                 cieA: body.CieA,
                 cieB: body.CieB,
                 deltaE: body.CieDeltaE,
                 deltaE00: body.CieDeltaE00,
                 status: body.Status,
                 folderOid: body.FolderOid,
                 standardName: body.StandardName,
                 standardId: body.StandardId,
                 description: body.Description,
                 brandItemOid: body.BrandItemOid,
                 brandOid: body.BrandOid,
                 groupOid: body.GroupOid,
                 modificationDateAfter: body.ModificationDateAfter,
                 modificationDateBefore: body.ModificationDateBefore,
                 creationDateAfter: body.CreationDateAfter,
                 creationDateBefore: body.CreationDateBefore,
                 searchCustomProperties: body.Properties,
                 pageSize: body.PageSize,
                 pageNumber: body.PageNumber,
                 quickSearch: false,
                 orderBy: body.OrderBy),
             cancellationToken);

        return SearchMapper.Map(results);
    }
}

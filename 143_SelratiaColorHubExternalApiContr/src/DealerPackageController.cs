/*
 * Serves dealer package data: a JSON file download looked up by package name, and lists of
 * collection aliases with shades looked up by collection ids or by package id. None of the routes
 * has a platform segment, so platform and name bind from the query string. Each action stores
 * platform on the provider before calling IDealerPackageService. String ids are turned into Guids
 * in the controller, so a malformed id fails here before the service runs.
 */
using System.Runtime.CompilerServices;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Responses;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.ColorHub.Utils;
using Selratia.Framework.Architecture;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.ExternalApi.Controllers.RestControllers;

[ApiController]
[Authorize]
[Asp.Versioning.ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
[Produces("application/json")]
public class DealerPackageController : ControllerBase
{
    private readonly IDealerPackageService dealerPackageService;
    private readonly IColibriPlatformProvider platformProvider;

    public DealerPackageController(IColibriPlatformProvider platformProvider,
        IDealerPackageService dealerPackageService)
    {
        this.platformProvider = platformProvider;
        this.dealerPackageService = dealerPackageService;
    }

    #region Download

    [HttpGet("Packages")]
    [Produces("application/json")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(404)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicRetrieve")]
    public async Task<IActionResult> Packages(string platform, string name)
    {
        platformProvider.SetPlatformId(platform);

        // The file name is built by plain concatenation; for example, name "basic" gives
        // package-default-basic.json. The header is added before the lookup, so it is also present
        // on the 500 response.
        Response.Headers.Append("Content-Disposition", "attachment; filename=\"package-default-"+name+".json\"");
        
        var fileInfo = await this.dealerPackageService.GetJsonByDealerPackageName(name);

        // A null result is answered with 500. Otherwise the value is streamed as JSON through
        // DisposingFileStreamResult.
        if(fileInfo != null) {
            return new DisposingFileStreamResult(fileInfo, "application/json");
        }
        else {
            return StatusCode(500);
        }
    }
    
    /// <summary>
    /// This is the obsolete HTTP GET endpoint for retrieving shades per collection. Use HTTP POST version instead.
    /// </summary>
    /// <param name="platform">Platform ID.</param>
    /// <param name="id">Package ID.</param>
    /// <param name="collectionList">List of collections.</param>
    /// <returns>List of collection aliases with shades.</returns>
    [HttpGet("packages/{id}/shades/collections")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicRetrieve")]
    [Obsolete("Use HTTP POST version of this endpoint instead of GET.")]
    public async Task<IList<CollectionAliasWithShades>> GetAllShadesPerCollectionAlias(string platform, string id, CollectionList collectionList)
    {
        platformProvider.SetPlatformId(platform);

        // The id route value is never used. The collection list comes from the request body even
        // on this GET. Guid.Parse throws FormatException on any malformed entry, and an empty
        // Guids array passes an empty list on.
        return await dealerPackageService.GetAllShadesPerCollections(collectionList.Guids.Select(Guid.Parse).ToList());
    }
    
    /// <summary>
    /// Retrieves a list of collection aliases with shades based on the provided list of collections.
    /// </summary>
    /// <param name="platform">Platform ID.</param>
    /// <param name="collectionList">List of collections.</param>
    /// <returns>List of collection aliases with shades.</returns>
    [HttpPost("packages/shades/collections")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicRetrieve")]
    public async Task<IList<CollectionAliasWithShades>> RetrieveAllShadesPerCollectionAlias(string platform, CollectionList collectionList)
    {
        platformProvider.SetPlatformId(platform);

        // Uses the same conversion as the GET version: every string must parse as a Guid, or
        // Guid.Parse throws before the service is reached.
        return await dealerPackageService.GetAllShadesPerCollections(collectionList.Guids.Select(Guid.Parse).ToList());
    }
    
    /// <summary>
    /// Retrieves all shades per dealer package.
    /// </summary>
    /// <param name="platform">Platform ID.</param>
    /// <param name="id">Package ID.</param>
    /// <returns>List of collection aliases with shades.</returns>
    [HttpGet("packages/{id}/shades/all")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicRetrieve")]
    public async Task<IList<CollectionAliasWithShades>> GetAllShadesPerDealerPackage(string platform, string id)
    {
        platformProvider.SetPlatformId(platform);

        // The id route value must be a Guid string; for example, "abc" makes Guid.Parse throw
        // FormatException.
        return await dealerPackageService.GetAllShadesPerPackage(Guid.Parse(id));
    }

    #endregion
}

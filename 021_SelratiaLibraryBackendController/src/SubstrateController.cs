using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
using Selratia.Library.Backend.Adapters.Facades;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

/// <summary>
/// The route resolves to api/v1/Substrate. Every action requires an authenticated caller.
/// </summary>
[Authorize]
[Produces("application/json")]
[Route("api/v1/[controller]")]
[ApiController]
public class SubstrateController
{
    private readonly SubstrateSearchFacade substrateSearchFacade;
    private readonly PropertyFacade propertyFacade;

    public SubstrateController(SubstrateSearchFacade substrateSearchFacade, PropertyFacade propertyFacade)
    {
        this.substrateSearchFacade = substrateSearchFacade;
        this.propertyFacade = propertyFacade;
    }

    /// <summary>
    /// Search for a substrate by properties. You can specify multiple search criteria.
    /// </summary>
    /// <param name="name">Substrate name.</param>
    /// <param name="id">ID of the substrate.</param>
    /// <param name="status">Life cycle status of the substrate.</param>
    /// <param name="pageSize">Number of results per page. Default 100.</param>
    /// <param name="pageNumber">Number of results page. Default 1.</param>
    /// <returns>The list of Substrates</returns>
    [HttpGet("Search")]
    [ProducesResponseType(200)]
    public async Task<List<SubstrateSearchResultDto>> SearchAsync(string? name, string? id, LifeCycleStatusEnum? status, string? customProperties, int pageSize = 100, int pageNumber = 1, bool includeSpectra = false)
    {
        // includeSpectra defaults to false, so spectra are only loaded when the caller asks for
        // them. Argument order must match the facade signature.
        var substrates = await this.substrateSearchFacade.SearchAsync(name, id, status, customProperties, pageSize, pageNumber, includeSpectra);
        return substrates.ToDto();
    }
    
    /// <summary>
    /// Search for a substrate list by name and folder.
    /// </summary>
    /// <param name="pageSize">Number of results per page. Default 100.</param>
    /// <param name="pageNumber">Number of results page. Default 1.</param>
    /// <param name="name">Substrate name.</param>
    /// <param name="folderOid">OID of the folder.</param>
    /// <param name="sortingKey">Sorting key applied to the result list.</param>
    /// <param name="sortDescending">Flag if the sorting should be descending.</param>
    /// <param name="onlyWithSpectrum">Flag if only substrates with spectra present should be returned.</param>
    /// <returns>The list of Substrates without DEs</returns>
    [HttpGet("SubstrateList")]
    [ProducesResponseType(200)]
    public async Task<SubstrateListDto> GetListAsync(string? name, Guid? folderOid, string? sortingKey, bool? sortDescending, int pageSize = 100, int pageNumber = 1, bool onlyWithSpectrum = true, bool includeSpectra = false)
    {
        // A non-null name becomes a wildcard pattern, so "foil" is sent as "*foil*".
        // onlyWithSpectrum defaults to true, so substrates without spectra are left out unless
        // false is passed.
        var standards = await this.substrateSearchFacade.SearchWithoutDEsAsync(name is not null ? $"*{name}*" : null, folderOid, pageSize, pageNumber, sortingKey, sortDescending, onlyWithSpectrum, includeSpectra);
        return standards;
    }     
    
    /// <summary>
    /// Gets all custom properties defined for the substrates.
    /// </summary>
    [HttpGet("CustomPropertiesDefinitions")]
    [ProducesResponseType(200)]
    public async Task<List<CustomPropertyDefinitionDto>> CustomPropertiesDefinitionsAsync()
    {
        // This uses the substrate-specific property type lookup on the shared property facade.
        var customPropertyDefinitions = await this.propertyFacade.PropertyTypesForSubstrateAsync();
        return customPropertyDefinitions.ToDto();
    }       
    
    /// <summary>
    /// Returns the details of a substrate. 
    /// </summary>
    /// <param name="oid">The OID of the substrate.</param>
    /// <returns>The substrate detail</returns>
    [HttpGet("detail/{oid:guid}")]
    [ProducesResponseType(200)]
    public Task<SubstrateDetailDto?> GetDetailsAsync(Guid oid)
    {
        // The guid route constraint rejects non-GUID segments before this method runs.
        return this.substrateSearchFacade.GetDetailsAsync(oid);
    }
    
    /// <summary>
    /// Returns the details of multiple substrates by OIDs.
    /// </summary>
    /// <param name="oids">List of substrate OIDs (max 500)</param>
    /// <returns>List of substrate details</returns>
    [HttpGet("DetailList")]
    [ProducesResponseType(200)]
    public Task<IList<SubstrateDetailDto>> GetDetailsListAsync(IList<Guid> oids)
    {
        // Unlike Standard, this controller offers no POST variant, so every OID travels in the
        // query string.
        return this.substrateSearchFacade.GetDetailsAsync(oids);
    }
}

using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
using Selratia.Library.Backend.Adapters.Facades;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

/// <summary>
/// The route resolves to api/v1/Standard. An authenticated caller is required for every action.
/// </summary>
[Authorize]
[Produces("application/json")]
[Route("api/v1/[controller]")]
[ApiController]
public class StandardController
{
    private readonly StandardSearchFacade standardSearchFacade;
    private readonly PropertyFacade propertyFacade;

    /// <summary>
    /// This controller is scoped like the others, so one instance lives for the length of one
    /// request scope.
    /// </summary>
    public StandardController(StandardSearchFacade standardSearchFacade, PropertyFacade propertyFacade)
    {
        this.standardSearchFacade = standardSearchFacade;
        this.propertyFacade = propertyFacade;
    }
    
    /// <summary>
    /// Search for a standard by properties. You can specify multiple search criteria.
    /// </summary>
    /// <param name="name">Standard name.</param>
    /// <param name="id">ID of the standard.</param>
    /// <param name="status">Life cycle status of the standard.</param>
    /// <param name="folderOid">OID of the folder.</param>
    /// <param name="substrateOid">Substrate OID.</param>
    /// <param name="cieL">CIE L value of the standard to get the exact match. Filter deltaE becomes mandatory and has to be provided as well.</param>
    /// <param name="cieA">CIE a value of the standard to get the exact match. Filter deltaE becomes mandatory and has to be provided as well.</param>
    /// <param name="cieB">CIE b value of the standard to get the exact match. Filter deltaE becomes mandatory and has to be provided as well.</param>
    /// <param name="deltaE">DeltaE value of the standard to get the exact match. Filter deltaE becomes mandatory and has to be provided as well.</param>
    /// <param name="deltaE00">DeltaE00 value of the standard to get the exact match. Filter deltaE becomes mandatory and has to be provided as well.</param>
    /// <param name="creationDateStart">Filter standards that were created after or exactly on the specified date. Use UTC format.</param>
    /// <param name="creationDateEnd">Filter standards that were created before or exactly on the specified date. Use UTC format.</param>
    /// <param name="modificationDateStart">Filter standards that were modified after or exactly on the specified date. Use UTC format.</param>
    /// <param name="modificationDateEnd">Filter standards that were modified before or exactly on the specified date. Use UTC format.</param>
    /// <param name="pageSize">Number of results per page. Default 100.</param>
    /// <param name="pageNumber">Number of results page. Default 1.</param>
    [HttpGet("Search")]
    [ProducesResponseType(200)]
    public async Task<List<StandardSearchResultDto>?> SearchAsync(Guid oid, string? name, string? id, LifeCycleStatusEnum? status, Guid? folderOid, Guid? substrateOid, double? cieL
        , double? cieA, double? cieB, double? deltaE, double? deltaE00, DateTime? creationDateStart, DateTime? creationDateEnd, DateTime? modificationDateStart, DateTime? modificationDateEnd
        , string? customProperties, int pageSize = 100, int pageNumber = 1)
    {
        // The trailing false is a fixed flag that this endpoint always sends, so callers cannot
        // set it. Argument order must match the facade signature, because several neighbouring
        // parameters share a type. The facade already returns StandardSearchResultDto, so no
        // mapping step follows.
        var standards = await this.standardSearchFacade.SearchAsync(name, id, status, folderOid, substrateOid, cieL, cieA, cieB, deltaE, deltaE00, creationDateStart,
            creationDateEnd, modificationDateStart, modificationDateEnd, customProperties, pageSize, pageNumber, false);
        return standards;
    }
    
    /// <summary>
    /// Search for a standard list by name and folder.
    /// </summary>
    /// <param name="pageSize">Number of results per page. Default 100.</param>
    /// <param name="pageNumber">Number of results page. Default 1.</param>
    /// <param name="name">Standard name.</param>
    /// <param name="folderOid">OID of the folder.</param>
    /// <param name="sortingKey">Sorting key applied to the result list.</param>
    /// <param name="sortDescending">Flag if the sorting should be descending.</param>
    /// <param name="onlyWithSpectrum">Flag if only standards with spectra present should be returned.</param>
    /// <returns>The list of Standards without DEs</returns>
    [HttpGet("StandardList")]
    [ProducesResponseType(200)]
    public async Task<StandardListDto> GetListAsync(string? name, Guid? folderOid, string? sortingKey, bool? sortDescending, int pageSize = 100, int pageNumber = 1, bool onlyWithSpectrum = true, bool includeSpectra = false)
    {
        // A non-null name is wrapped in asterisks, so "red" is sent as "*red*". A null name stays
        // null. onlyWithSpectrum defaults to true, so callers must pass false explicitly to get
        // standards without spectra.
        var standards = await this.standardSearchFacade.SearchWithoutDEsAsync(name is not null ? $"*{name}*" : null, folderOid, pageSize, pageNumber, sortingKey, sortDescending, onlyWithSpectrum, includeSpectra);
        return standards;
    }
    
    /// <summary>
    /// Gets all custom properties defined for the standards.
    /// </summary>
    [HttpGet("CustomPropertiesDefinitions")]
    [ProducesResponseType(200)]
    public async Task<List<CustomPropertyDefinitionDto>> CustomPropertiesDefinitionsAsync()
    {
        // This uses the standard-specific property type lookup. Recipe and substrate each call
        // their own method on the same facade.
        var customPropertyDefinitions = await this.propertyFacade.PropertyTypesForStandardAsync();
        return customPropertyDefinitions.ToDto();
    }     
    
    /// <summary>
    /// Returns the details of a standard. 
    /// </summary>
    /// <param name="oid">The OID of the standard.</param>
    /// <returns>Standard detail</returns>
    [HttpGet("detail/{oid:guid}")]
    [ProducesResponseType(200)]
    public Task<StandardDetailDto?> GetDetailsAsync(Guid oid)
    {
        // The guid route constraint means a path segment that is not a GUID does not match this
        // route at all. Such a request never reaches the method.
        return this.standardSearchFacade.GetDetailsAsync(oid);
    }
    
    /// <summary>
    /// Returns the details of multiple standards by OIDs.
    /// </summary>
    /// <param name="oids">List of standard OIDs (max 500)</param>
    /// <returns>List of standard details</returns>
    [HttpGet("DetailList")]
    [ProducesResponseType(200)]
    public Task<IList<StandardDetailDto>> GetDetailsListAsync(IList<Guid> oids)
    {
        // This endpoint and the POST variant below share the same facade overload. The POST
        // variant exists because long OID lists can exceed what a query string comfortably holds.
        return this.standardSearchFacade.GetDetailsAsync(oids);
    }
    
    /// <summary>
    /// Returns the details of multiple standards by OIDs (POST variant for larger payloads).
    /// </summary>
    /// <param name="oids">List of standard OIDs (max 500)</param>
    /// <returns>List of standard details</returns>
    [HttpPost("DetailList")]
    [ProducesResponseType(200)]
    public Task<IList<StandardDetailDto>> RetrieveDetailsListAsync(IList<Guid> oids)
    {
        // Same facade call as the GET variant. Only the way the OIDs arrive differs.
        return this.standardSearchFacade.GetDetailsAsync(oids);
    }
}

using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
using Selratia.Library.Backend.Adapters.Facades;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

/// <summary>
/// Every action requires an authenticated caller and always answers with JSON. The route resolves
/// to api/v1/Recipe because [controller] drops the Controller suffix.
/// </summary>
[Authorize]
[Produces("application/json")]
[Route("api/v1/[controller]")]
[ApiController]
public class RecipeController
{
    private readonly RecipeSearchFacade recipeSearchFacade;
    private readonly PropertyFacade propertyFacade;

    /// <summary>
    /// Both facades come from the container. RestControllerBindings registers this controller as
    /// scoped, so each request scope gets its own instance.
    /// </summary>
    public RecipeController(RecipeSearchFacade recipeSearchFacade, PropertyFacade propertyFacade)
    {
        this.recipeSearchFacade = recipeSearchFacade;
        this.propertyFacade = propertyFacade;
    }
    
    /// <summary>
    /// Search for a recipe by properties. You can specify multiple search criteria.
    /// </summary>
    /// <param name="name">Recipe name.</param>
    /// <param name="id">ID of the recipe.</param>
    /// <param name="status">Life cycle status of the recipe.</param>
    /// <param name="cieL">CIE L value of the recipe to get the exact match. Filter deltaE becomes mandatory and has to be provided as well.</param>
    /// <param name="cieA">CIE a value of the recipe to get the exact match. Filter deltaE becomes mandatory and has to be provided as well.</param>
    /// <param name="cieB">CIE b value of the recipe to get the exact match. Filter deltaE becomes mandatory and has to be provided as well.</param>
    /// <param name="deltaE">DeltaE value of the recipe to get the exact match. Filter deltaE becomes mandatory and has to be provided as well.</param>
    /// <param name="deltaE00">DeltaE00 value of the recipe to get the exact match. Filter deltaE becomes mandatory and has to be provided as well.</param>
    /// <param name="creationDateStart">Filter recipes that were created after or exactly on the specified date. Use UTC format.</param>
    /// <param name="creationDateEnd">Filter recipes that were created before or exactly on the specified date. Use UTC format.</param>
    /// <param name="modificationDateStart">Filter recipes that were modified after or exactly on the specified date. Use UTC format.</param>
    /// <param name="modificationDateEnd">Filter recipes that were modified before or exactly on the specified date. Use UTC format.</param>
    /// <param name="doCorr">Flag for recipe correction. Mandatory to provide an exact match on L, a, b or DeltaE parameter. Default false.</param>
    /// <param name="searchOnLast">Flag for search on the last version only of Standard and Recipe. Default false.</param>
    /// <param name="excludeLeftOver">Flag for exclusion of leftover recipes. Default false.</param>
    /// <param name="useNonApprovedIngredients">Flag for the use of non-approved ingredients.</param>
    /// <param name="pageSize">Number of results per page. Default 100.</param>
    /// <param name="pageNumber">Number of results page. Default 1.</param>  
    [HttpGet("Search")]
    [ProducesResponseType(200)]
    public async Task<List<RecipeSearchResultDto>> SearchAsync(string? name, string? id, LifeCycleStatusEnum? status, double? cieL, double? cieA, double? cieB, double? deltaE, double? deltaE00, DateTime? creationDateStart, DateTime? creationDateEnd, DateTime? modificationDateStart, DateTime? modificationDateEnd, bool? doCorr
        , bool? searchOnLast, bool? excludeLeftOver, bool? useNonApprovedIngredients, double? minViscosity, double? maxViscosity, bool? doViscosityCorr, string? customProperties, int pageSize = 100, int pageNumber = 1)
    {
        // Arguments are passed by position, so their order must match the facade signature.
        // Swapping two values of the same type, such as cieL and cieA or the two date bounds,
        // would still compile. When the query omits pageSize and pageNumber, they arrive as 100
        // and 1.
        var recipes = await this.recipeSearchFacade.SearchAsync(name, id, status, cieL, cieA, cieB, deltaE, deltaE00, creationDateStart,
            creationDateEnd, modificationDateStart, modificationDateEnd, doCorr, searchOnLast, excludeLeftOver, useNonApprovedIngredients, minViscosity, maxViscosity, doViscosityCorr, customProperties, pageSize, pageNumber);
        // Facade results are mapped to DTOs here, so the JSON shape follows the DTO types rather
        // than the facade types.
        return recipes.ToDto();
    }
    
    /// <summary>
    /// Gets all custom properties defined for the recipes.
    /// </summary>
    [HttpGet("CustomPropertiesDefinitions")]
    [ProducesResponseType(200)]
    public async Task<List<CustomPropertyDefinitionDto>> CustomPropertiesDefinitionsAsync()
    {
        // Only recipe property types are returned. Standards and substrates have their own
        // endpoints on the same facade.
        var customPropertyDefinitions = await this.propertyFacade.PropertyTypesForRecipeAsync();
        return customPropertyDefinitions.ToDto();
    }

    /// <summary>
    /// Return a list of recipes by their OIDs
    /// </summary>
    [HttpGet("ByIds")]
    [ProducesResponseType(200)]
    public async Task<List<RecipeSearchResultDto>> GetRecipesByIdsAsync(IEnumerable<Guid> ids)
    {
        // ids has no explicit source attribute, so binding decides where it is read from. The
        // result goes through the same mapping as Search, so both endpoints return the same DTO
        // shape.
        var recipes = await this.recipeSearchFacade.GetRecipesByOidsAsync(ids);
        return recipes.ToDto();
    }
}

/*
 * Exposes recipe searches over the recipe search repository. A search parses the custom property
 * string and turns the optional CIELAB values and delta limits into a boundary through the CIELAB
 * service. It packs these with the status, date ranges, correction flags and viscosity limits into
 * one parameters object. Recipes can also be fetched directly by oid.
 */
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.UseCases;

namespace Selratia.Library.Backend.Adapters.Facades;

public class RecipeSearchFacade
{
  private readonly IRecipeSearchRepository searchRepository;
  private readonly ICieLabService cieLabService;
  
  public RecipeSearchFacade(IRecipeSearchRepository searchRepository, ICieLabService cieLabService)
  {
    this.searchRepository = searchRepository;
    this.cieLabService = cieLabService;
  }

  public Task<PagedList<RecipeSearchResult>> SearchAsync(string name, string id, LifeCycleStatusEnum? status,
    double? cieL, double? cieA, double? cieB, double? deltaE, double? deltaE00,
    DateTime? creationDateStart, DateTime? creationDateEnd,
    DateTime? modificationDateStart, DateTime? modificationDateEnd, 
    bool? doCorr, bool? searchOnLast, bool? excludeLeftOver, 
    bool? useNonApprovedIngredients, double? minViscosity, 
    double? maxViscosity, bool? doViscosityCorr, 
    string customPropertyString, int pageSize, int pageNumber)
  {
    // A malformed property string throws ArgumentException here, before any service or repository
    // call.
    var propertySearches = CustomPropertiesStringParser.Parse(customPropertyString);
    var cieLabBoundary = cieLabService.TryGetCieLabBoundaries(cieL, cieA, cieB, deltaE, deltaE00);
    // The status enum is cast to its integer value, with null staying null. Page number is passed
    // before page size, the reverse of this method's order.
    var parameters = new RecipeSearchParameters(name, id, (int?)status, cieLabBoundary,
      creationDateStart, creationDateEnd, 
      modificationDateStart, modificationDateEnd, 
      doCorr, searchOnLast, excludeLeftOver, 
      useNonApprovedIngredients, minViscosity, 
      maxViscosity, doViscosityCorr, 
      propertySearches, pageNumber, pageSize);
    return searchRepository.SearchRecipesAsync(parameters);
  }

  public Task<List<RecipeSearchResult>> GetRecipesByOidsAsync(IEnumerable<Guid> oids)
  {
    return searchRepository.GetRecipesByOidsAsync(oids);
  }
}

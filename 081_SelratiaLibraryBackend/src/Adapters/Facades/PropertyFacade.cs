/*
 * Fetches custom property definitions for each entity kind by passing a fixed table name to the
 * property repository.
 */
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;

namespace Selratia.Library.Backend.Adapters.Facades;

public class PropertyFacade
{
  private readonly IPropertyRepository repository;

  public PropertyFacade(IPropertyRepository repository)
  {
    this.repository = repository;
  }

  /// <summary>
  /// Each call issues a fresh repository query, and nothing is cached here.
  /// </summary>
  public Task<List<CustomPropertyDefinition>> PropertyTypesForSubstrateAsync()
  {
    return repository.PropertyTypesForTableAsync("Substrate");
  }

  public Task<List<CustomPropertyDefinition>> PropertyTypesForStandardAsync()
  {
    return repository.PropertyTypesForTableAsync("Standard");
  }

  /// <summary>
  /// Recipe properties are read from the "Result" table, not a table named after recipes.
  /// </summary>
  public Task<List<CustomPropertyDefinition>> PropertyTypesForRecipeAsync()
  {
    return repository.PropertyTypesForTableAsync("Result");
  }

  public Task<List<CustomPropertyDefinition>> PropertyTypesForColorQualityAsync()
  {
    return repository.PropertyTypesForTableAsync("ColorQuality");
  }

  public Task<List<CustomPropertyDefinition>> PropertyTypesForBrandAsync()
  {
    return repository.PropertyTypesForTableAsync("Brand");
  }

  /// <summary>
  /// SKU properties are read from the "Design" table.
  /// </summary>
  public Task<List<CustomPropertyDefinition>> PropertyTypesForSkusAsync()
  {
    return repository.PropertyTypesForTableAsync("Design");
  }
}

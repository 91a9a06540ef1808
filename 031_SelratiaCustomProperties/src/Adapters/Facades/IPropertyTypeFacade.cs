using Selratia.CustomProperties.Domain;
using Selratia.CustomProperties.Domain.Enums;

namespace Selratia.CustomProperties.Adapters.Facades;

/// <summary>
/// Facade interface for property type operations.
/// </summary>
public interface IPropertyTypeFacade
{
  /// <summary>Gets all available property types.</summary>
  /// <returns>A task representing the asynchronous operation, containing the collection of property types.</returns>
  Task<IReadOnlyCollection<PropertyTypeEntity>> GetAllAsync();

  /// <summary>Gets all available property types that are associated with one of the specified entity types.</summary>
  /// <param name="entityTypes">The searched property entity types.</param>
  /// <returns>A task representing the asynchronous operation, containing the collection of property types.</returns>
  Task<IReadOnlyCollection<PropertyTypeEntity>> GetByEntityTypesAsync(IEnumerable<PropertyEntityTypeEntityEnum> entityTypes);

  /// <summary>Gets a property type by its unique ID.</summary>
  /// <param name="propertyTypeId">The property type ID.</param>
  /// <returns>A task representing the asynchronous operation, containing the property type or null if not found.</returns>
  Task<PropertyTypeEntity> GetPropertyTypeByIdAsync(string propertyTypeId);

  /// <summary>Adds a new property type with validation.</summary>
  /// <param name="newPropertyType">The property type to add.</param>
  /// <returns>A task representing the asynchronous operation, containing the added property type.</returns>
  Task<PropertyTypeEntity> AddPropertyTypeAsync(PropertyTypeEntity newPropertyType);

  /// <summary>Updates an existing property type with validation.</summary>
  /// <param name="propertyTypeToUpdate">The property type to update.</param>
  /// <returns>A task representing the asynchronous operation, containing the updated property type.</returns>
  Task<PropertyTypeEntity> UpdatePropertyTypeAsync(PropertyTypeEntity propertyTypeToUpdate);

  /// <summary>Deletes all property types.</summary>
  Task DeleteAllPropertyTypesAsync();

  /// <summary>Deletes a property type by its unique ID.</summary>
  /// <param name="propertyTypeId">The property type ID.</param>
  /// <returns>A task representing the asynchronous operation, containing the deleted property type or null if not found.</returns>
  Task<PropertyTypeEntity> DeletePropertyTypeAsync(string propertyTypeId);
}

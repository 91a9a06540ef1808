using Selratia.CustomProperties.Domain;

namespace Selratia.CustomProperties.Adapters.Facades;

/// <summary>
/// Facade interface for property enumeration operations.
/// </summary>
public interface IPropertyEnumerationFacade
{
  /// <summary>Gets a single property enumeration by property type ID and value.</summary>
  /// <param name="propertyTypeId">The property type ID.</param>
  /// <param name="propertyValue">The property value.</param>
  /// <returns>A task representing the asynchronous operation, containing the property enumeration or null.</returns>
  Task<PropertyEnumerationEntity> GetPropertyEnumerationAsync(string propertyTypeId, string propertyValue);

  /// <summary>Gets all property enumerations for a property type.</summary>
  /// <param name="propertyTypeId">The property type ID.</param>
  /// <returns>A task representing the asynchronous operation, containing the collection of property enumerations.</returns>
  Task<IReadOnlyCollection<PropertyEnumerationEntity>> GetAllByPropertyTypeIdAsync(string propertyTypeId);

  /// <summary>Updates all property enumerations for a property type.</summary>
  /// <param name="propertyTypeId">The property type ID.</param>
  /// <param name="propertyEnumerations">The property enumerations.</param>
  /// <returns>A task representing the asynchronous operation, containing the updated property enumerations.</returns>
  Task<IReadOnlyCollection<PropertyEnumerationEntity>> UpdatePropertyEnumerationsAsync(
      string propertyTypeId,
      IEnumerable<PropertyEnumerationEntity> propertyEnumerations);

  /// <summary>Deletes a specific property enumeration.</summary>
  /// <param name="propertyTypeId">The property type ID.</param>
  /// <param name="propertyValue">The property value.</param>
  /// <returns>A task representing the asynchronous operation, containing the deleted property enumeration or null.</returns>
  Task<PropertyEnumerationEntity> DeletePropertyEnumerationAsync(string propertyTypeId, string propertyValue);

  /// <summary>Deletes all property enumerations for a property type.</summary>
  /// <param name="propertyTypeId">The property type ID.</param>
  /// <returns>A task representing the asynchronous operation, containing the deleted property enumerations.</returns>
  Task<IEnumerable<PropertyEnumerationEntity>> DeleteAllPropertyEnumerationsAsync(string propertyTypeId);
}

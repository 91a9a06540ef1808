using Selratia.CustomProperties.Abstractions.PublishedLanguage;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Service for requesting custom property types.
/// </summary>
public interface ICustomPropertyTypeProvider
{
   /// <summary>
   /// Checks whether the user has access to requested types or not.
   /// </summary>
   Task<bool> CheckAccessAsync( CancellationToken ct = default );

   /// <summary>
   /// Returns all custom property types read only.
   /// </summary>
   Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetAllTypesReadonly(
      bool forceRefresh,
      CancellationToken ct = default );
}

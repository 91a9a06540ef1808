using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Service interface for translating custom properties from the Trail database to the .NET Standard 2.0 database.
/// </summary>
public interface IOldCustomPropertyTranslationService
{
    /// <summary>
    /// Translates custom properties for the specified property types from Trail to .NET Standard 2.0.
    /// </summary>
    /// <param name="propertyTypesToTranslate">Collection of property types to translate.</param>
    /// <param name="cancellationToken">Token to cancel the operation.</param>
    /// <returns>True if translation was successful, false otherwise.</returns>
    Task<bool> TranslateAsync(IReadOnlyCollection<PropertyType> propertyTypesToTranslate, CancellationToken cancellationToken);
}

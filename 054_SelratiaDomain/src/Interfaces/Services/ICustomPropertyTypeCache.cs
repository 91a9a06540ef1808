using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbModelFragments.Folder;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Caches custom property types, keyed by id and grouped by entity type.
/// </summary>
public interface ICustomPropertyTypeCache
{
    /// <summary>
    /// Get of property types available
    /// </summary>
    /// <returns>List of property types</returns>
    Task<IReadOnlyDictionary<string, CustomPropertyTypeReadOnlyModel>> GetPropertyTypesAsync(CancellationToken ct = default);

    /// <summary>
    /// Groups the types by entity type, with each group keyed by id.
    /// </summary>
    Task<IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>> GetPropertyTypesByTableNameAsync(
        CancellationToken ct = default);

    /// <summary>
    /// Allows to convert a sinlge entity with properties as string to domain Properties.
    /// </summary>
    Task PropertiesToDomainPropertiesAsync(JobMeasurement jobMeasurement, CancellationToken ct = default);
    /// <summary>
    /// The overloads turn the properties stored as a string on each entity into domain properties.
    /// </summary>
    Task PropertiesToDomainPropertiesAsync(ColorQuality colorQuality, CancellationToken ct = default);
    Task PropertiesToDomainPropertiesAsync(LibraryColorQualityDto colorQuality, CancellationToken ct = default);
}

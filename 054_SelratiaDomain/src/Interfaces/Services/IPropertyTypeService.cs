/*
 * Declares the custom-property operations. The asynchronous methods load property-type
 * descriptions for one CustomPropertiesType, for all types, or only those the caller may read. The
 * synchronous AddMissingCustomProperties overloads take collections of the same
 * IReadOnlyCollection type as these methods return, so types are loaded first and then applied
 * without a cancellation token. The TakeOverCustomProperties overloads copy properties from one
 * holder to another, across read-only and read-write holder interfaces.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Tracking;

namespace Selratia.Domain.Interfaces.Services;

public interface IPropertyTypeService
{
    Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetCustomPropertiesAsync(CustomPropertiesType customPropertiesType, CancellationToken ct);
    Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetAllCustomPropertiesAsync(CancellationToken ct);
    void AddMissingCustomProperties(ModelBaseCustomProperties modelBaseCustomProperties, CustomPropertiesType customPropertiesType, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> propertyTypes);
    /// <summary>
    /// Takes three separate type collections: one for the quality entity itself, one for target job
    /// measurements and one for sample job measurements.
    /// </summary>
    void AddMissingCustomProperties(ColorQuality colorQuality, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> colorQualityPropertyTypes, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> targetJobMeasurementPropertyTypes, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> sampleJobMeasurementPropertyTypes);
    void AddMissingCustomProperties(JobMeasurement jobMeasurement, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> jobMeasurementPropertyTypes);

    Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetPropertyTypesWithReadPermissionAsync(CustomPropertiesType customPropertiesType, CancellationToken ct);
    Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetPropertyTypesWithReadPermissionAsync(IReadOnlyCollection<CustomPropertiesType> customPropertiesTypes, CancellationToken ct);
        
    void TakeOverCustomProperties(IHasCustomProperties from, IHasCustomProperties to);
    void TakeOverCustomProperties(IHasCustomPropertiesAsReadWrite from, IHasCustomPropertiesAsReadWrite to);
    void TakeOverCustomProperties(IHasCustomProperties from, IHasCustomPropertiesAsReadWrite to);
}

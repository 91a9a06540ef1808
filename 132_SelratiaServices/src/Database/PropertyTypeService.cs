/*
 * Answers custom property type queries from ICustomPropertyTypeCache, returning the read-only
 * models either for one entity kind or for all kinds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Services.Database;

public class PropertyTypeService : BasePropertyTypeService
{
    private readonly ICustomPropertyTypeCache customPropertyTypeCache;

    public PropertyTypeService(ICustomPropertyTypeCache customPropertyTypeCache, IObjectFactory objectFactory, IColibriLoggerSingleton logger) : base(objectFactory, logger)
    {
        this.customPropertyTypeCache = customPropertyTypeCache;
    }

    public override async Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetCustomPropertiesAsync(
       CustomPropertiesType customPropertiesType, CancellationToken ct)
    {
        // A null type yields an empty list rather than an exception.
        if (customPropertiesType is null)
            return new List<CustomPropertyTypeReadOnlyModel>();

        var propertyTypesByTableName = await customPropertyTypeCache.GetPropertyTypesByTableNameAsync(ct).ConfigureAwait(false);
        // Map turns the type into the table-name key of the cache dictionary; a kind with no entry
        // also yields an empty list.
        var usedEntityType = CustomPropertiesType.Map(customPropertiesType);

        if (!propertyTypesByTableName.ContainsKey(usedEntityType))
            return new List<CustomPropertyTypeReadOnlyModel>();

        return propertyTypesByTableName[usedEntityType].Values.ToList();
    }

    public override async Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetAllCustomPropertiesAsync(CancellationToken ct)
    {
        var customPropertyTypes = await customPropertyTypeCache.GetPropertyTypesAsync(ct).ConfigureAwait(false);
        // Copies the cached models into a new list, so callers get a snapshot of the cache
        // contents.
        return customPropertyTypes.Select(i => i.Value).ToList();
    }
}

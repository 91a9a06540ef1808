/*
 * Forwards property type lookups to two separate caches, one returning types by ID and one grouped
 * by table name. It also copies cached types onto Property objects. Attaching reads the by-ID
 * dictionary once and assigns each property's type from it. Null properties and unknown type IDs
 * are logged and skipped, and those properties stay unchanged.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Architecture;
using Selratia.Framework.Extensions;
using Selratia.Framework.Synchronization;

namespace Selratia.Services.Cache;

public class OldCustomPropertyTypeCache : IOldCustomPropertyTypeCache
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IOldPropertyTypeByIdCache propertyTypeByIdCache;
    private readonly IOldPropertyTypeByTableCache propertyTypeByTableCache;

    public OldCustomPropertyTypeCache(
        IColibriLoggerSingleton logger,
        IOldPropertyTypeByIdCache propertyTypeByIdCache,
        IOldPropertyTypeByTableCache propertyTypeByTableCache)
    {
        this.logger = logger;
        this.propertyTypeByIdCache = propertyTypeByIdCache;
        this.propertyTypeByTableCache = propertyTypeByTableCache;
    }

    public Task<IReadOnlyDictionary<string, Dictionary<string, PropertyType>>> GetPropertyTypesByTableNameAsync(CancellationToken ct)
    {
        return this.propertyTypeByTableCache.GetPropertyTypesByTableNameAsync(ct);
    }

    public Task<IReadOnlyDictionary<string, PropertyType>> GetPropertyTypesAsync(CancellationToken ct)
    {
        return this.propertyTypeByIdCache.GetPropertyTypesAsync(ct);
    }

    public async Task AddCustomPropertiesTypeToPropertiesAsync(IEnumerable<Property> properties, CancellationToken ct)
    {
        Check.ArgumentNullCheck(properties, nameof(properties), nameof(this.AddCustomPropertiesTypeToPropertiesAsync));

        // The dictionary is fetched once for the whole batch, not once per property.
        var cachedPropertyTypes = await this.GetPropertyTypesAsync(ct).ConfigureAwait(false);

        foreach (var property in properties)
        {
            if (property == null)
            {
                this.logger.ErrorFormat("CustomPropertyTypeCache: AddCustomPropertiesType property is null");
                continue;
            }

            var id = property.PropertyTypeId;
            // GetValueOrDefault gives null for an ID missing from the dictionary, and the next
            // check logs and skips it.
            var cachedPropertyType = cachedPropertyTypes.GetValueOrDefault(id);
            if (cachedPropertyType == null)
            {
                this.logger.ErrorFormat("Could not get property type for ID '{0}'.", id);
                continue;
            }

            property.PropertyType = cachedPropertyType;
        }
    }

    public Task AddCustomPropertiesTypeToPropertyAsync(Property property, CancellationToken ct)
    {
        // A single property is wrapped in a one-element array, so a null property is logged and
        // skipped rather than rejected.
        return this.AddCustomPropertiesTypeToPropertiesAsync(new[] { property }, ct);
    }
}

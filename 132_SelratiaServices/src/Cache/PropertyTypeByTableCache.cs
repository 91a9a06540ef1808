/*
 * Keeps one cached index, under the fixed byte key 0, that groups property type models by the
 * entity type they apply to. Each group is keyed by property type ID. The index is derived from
 * PropertyTypeByIdCache rather than loaded directly, so its contents follow that cache. A change
 * in the property type status row decides when it is rebuilt.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Status = Selratia.Domain.DbEntities.SystemManagement.Status;


namespace Selratia.Services.Cache
{
    public class PropertyTypeByTableCache : CacheBaseAsync<byte, IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>>, IPropertyTypeByTableCache
    {
        private readonly IPropertyTypeByIdCache propertyTypeByIdCache;
        private readonly IStatusRepository statusRepository;
        private const byte KeyValue = 0;

        public PropertyTypeByTableCache(IColibriLoggerSingleton log,
                                        IPropertyTypeByTableCacheKeeper propertyTypeByTableCacheKeeper,
                                        IPropertyTypeByIdCache propertyTypeByIdCache,
                                        IStatusRepository statusRepository) : base(log)
        {
            this.propertyTypeByIdCache = propertyTypeByIdCache;
            this.statusRepository = statusRepository;

            Init(propertyTypeByTableCacheKeeper as PropertyTypeByTableCacheKeeper, TimeSpan.FromHours(1));
        }

        protected override Task<bool> IsItemOutdatedAsync(byte key, CancellationToken cancellationToken)
        {
            return Task.FromResult(false);
        }

        protected override async Task<bool> IsCacheRefreshRequiredAsync(CancellationToken cancellationToken)
        {
            using var repCtx = new ReadonlyRepositoryContext();
            // Same status row as the by-ID cache, but compared with this cache's own CacheStatus,
            // so each cache notices a change independently.
            var newValue = (await statusRepository.GetSingleAsync(StatusKey.PropertyTypeCacheStatusGuid, cancellationToken).ConfigureAwait(false))?.StatusValue?.ToLowerInvariant() ?? "";

            if (newValue == CacheStatus) return false;

            CacheStatus = newValue;
            return true;
        }

        protected override async Task<IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>> GetFreshValueAsync(byte key, 
                                                                                                                                                                      CancellationToken cancellationToken)
        {
            var propertyTypes = new Dictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>();


            // The source dictionary is keyed by ID, so the IDs arriving here are unique.
            var propertyTypesByProperties = await propertyTypeByIdCache.GetPropertyTypesAsync(cancellationToken).ConfigureAwait(false);

            foreach (var propertyType in propertyTypesByProperties.Values.Where(i => i.PropertyTypeId != null))
            {
                // A type listed for several entities is added to each of their groups. For
                // example, a type with Entities [E1, E2] appears under both E1 and E2. An entity
                // type that no property type lists gets no key at all, so callers see a missing
                // key rather than an empty dictionary.
                foreach (var propEntityType in propertyType.Entities)
                {
                    if (!propertyTypes.ContainsKey(propEntityType))
                    {
                        propertyTypes.Add(propEntityType, new Dictionary<string, CustomPropertyTypeReadOnlyModel>());
                    }

                    // Add throws if a type's Entities list names the same entity twice, because
                    // its ID would go into that group twice.
                    propertyTypes[propEntityType].Add(propertyType.PropertyTypeId, propertyType);
                }
            }
                                                                                                                                    

            return propertyTypes;
        }

        public Task<IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>> GetPropertyTypesByTableNameAsync(CancellationToken cancellationToken)
        {
            // Callers always receive the whole grouped index through the single fixed key.
            return GetValueAsync(KeyValue, cancellationToken);
        }
    }
}

/*
 * Holds one cached dictionary that maps property type ID strings to their read-only models. It is
 * stored under the fixed byte key 0, so the generic keyed cache serves a single value. The
 * dictionary is built from IPropertyTypeCache.GetAllAsync and is never outdated per item. A change
 * in the lowercased value of the property type status row triggers a rebuild.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Status = Selratia.Domain.DbEntities.SystemManagement.Status;

namespace Selratia.Services.Cache
{

    public class PropertyTypeByIdCache : CacheBaseAsync<byte, IReadOnlyDictionary<string, CustomPropertyTypeReadOnlyModel>>, IPropertyTypeByIdCache
    {
        private readonly IPropertyTypeCache propertyTypeCache;
        private readonly IStatusRepository statusRepository;
        /// <summary>
        /// The only key ever used; GetPropertyTypesAsync always asks for it.
        /// </summary>
        private const byte KeyValue = 0;

        public PropertyTypeByIdCache(IColibriLoggerSingleton log,
                                     IPropertyTypeCache propertyTypeCache,
                                     IPropertyTypeByIdCacheKeeper propertyTypeByIdCacheKeeper,
                                     IStatusRepository statusRepository) : base(log)
        {
            this.propertyTypeCache = propertyTypeCache;
            this.statusRepository = statusRepository;

            Init(propertyTypeByIdCacheKeeper as PropertyTypeByIdCacheKeeper, TimeSpan.FromHours(1));
        }


        protected override Task<bool> IsItemOutdatedAsync(byte key, System.Threading.CancellationToken cancellationToken)
        {
            return Task.FromResult(false);
        }

        protected override async Task<bool> IsCacheRefreshRequiredAsync(System.Threading.CancellationToken cancellationToken)
        {
            using var repCtx = new ReadonlyRepositoryContext();
            // A missing row or value maps to an empty string, and no placeholder is substituted
            // for blank values.
            var newValue = (await statusRepository.GetSingleAsync(StatusKey.PropertyTypeCacheStatusGuid, cancellationToken).ConfigureAwait(false))?.StatusValue?.ToLowerInvariant() ?? "";

            if (newValue == CacheStatus) return false;

            CacheStatus = newValue;
            return true;
        }

        protected override async Task<IReadOnlyDictionary<string, CustomPropertyTypeReadOnlyModel>> GetFreshValueAsync(byte key, System.Threading.CancellationToken cancellationToken)
        {
            var propertyTypes = new Dictionary<string, CustomPropertyTypeReadOnlyModel>();

            var json = await propertyTypeCache.GetAllAsync(cancellationToken).ConfigureAwait(false);
            // Models without a PropertyTypeId are skipped, and two models with the same ID make
            // Add throw, so the rebuild fails rather than keeping one of them.
            foreach (var j in json.Where(i => i.PropertyTypeId != null)) propertyTypes.Add(j.PropertyTypeId, j);

            return propertyTypes;
        }

        public Task<IReadOnlyDictionary<string, CustomPropertyTypeReadOnlyModel>> GetPropertyTypesAsync(System.Threading.CancellationToken ct)
        {
            return GetValueAsync(KeyValue, ct);
        }
    }
}

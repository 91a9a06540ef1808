/*
 * Caches property type models by their ID string, loaded in bulk from ICustomPropertyTypeProvider.
 * GetAllAsync is the main refresh path. Under a one-slot semaphore it checks the property type
 * status row, and when that value has changed it clears the cache, reloads every type and stores
 * them through UpdatePropertyTypes. Single-item misses go through the same full load in
 * GetFreshValueAsync. A blank stored CacheStatus counts as "not loaded", which is how a failed
 * load forces another attempt.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Status = Selratia.Domain.DbEntities.SystemManagement.Status;

namespace Selratia.Services.Cache
{
    public class PropertyTypeCache : CacheBaseAsync<string, CustomPropertyTypeReadOnlyModel>, IPropertyTypeCache
    {
        private readonly ICustomPropertyTypeProvider customPropertyTypeProvider;
        private readonly IStatusRepository statusRepository;
        /// <summary>
        /// One slot, so only one GetAllAsync call at a time can check the status and reload.
        /// </summary>
        private readonly SemaphoreSlimExtended semaphore = new SemaphoreSlimExtended(1);

        public PropertyTypeCache(IColibriLoggerSingleton log,
                                 IPropertyTypeCacheKeeper propertyTypeCacheKeeper,
                                 IStatusRepository statusRepository,
                                 ICustomPropertyTypeProvider customPropertyTypeProvider) : base(log)
        {
            this.statusRepository = statusRepository;
            this.customPropertyTypeProvider = customPropertyTypeProvider;
            Init(propertyTypeCacheKeeper as PropertyTypeCacheKeeper, TimeSpan.FromHours(1));
        }

        public async Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetAllAsync(CancellationToken ct)
        {
            var waitSuccess = false;

            try
            {
                // After a thirty-second timeout the current cached values are returned without a
                // refresh.
                waitSuccess = await semaphore.WaitAsync(TimeSpan.FromSeconds(30), ct).ConfigureAwait(false);
                if (!waitSuccess) return GetAllValues();

                // The check also advances CacheStatus, so a changed status is used up here even if
                // the load below fails, which is why the catch blanks it.
                if (!(await IsRefreshRequiredAsync(ct).ConfigureAwait(false))) return GetAllValues();

                // Cleared before loading, so if the load throws, the cache stays empty until a
                // later call succeeds.
                Clear();

                IList<CustomPropertyTypeReadOnlyModel> loaded;
                try
                {
                    loaded = await LoadAllPropertyTypesAsync(ct).ConfigureAwait(false);
                }
                catch
                {
                    // Reset the cache status if loading fails such as there will be another try.
                    CacheStatus = "";
                    throw;
                }
                
                UpdatePropertyTypes(loaded);
                

                // Wraps the full loaded list, so callers also see entries with empty or duplicate
                // IDs that UpdatePropertyTypes left out of the cache.
                return new Collection<CustomPropertyTypeReadOnlyModel>(loaded);
            }
            finally
            {
                // Release only when the wait succeeded, matching the single acquisition.
                if (waitSuccess)
                {
                    semaphore.Release();
                }
            }
        }

        public Task<CustomPropertyTypeReadOnlyModel> GetCustomPropertyTypeAsync(string propertyTypeId, System.Threading.CancellationToken ct)
        {
            // Calls GetFreshValueAsync directly, so every call reloads all types from the provider
            // and rewrites the cache instead of reading a cached entry.
            return GetFreshValueAsync(propertyTypeId, ct);
        }

        /// <summary>
        /// Calling this advances CacheStatus when the status differs, so a later GetAllAsync will
        /// not see that change again.
        /// </summary>
        public Task<bool> IsRefreshRequiredAsync(System.Threading.CancellationToken ct)
        {
            return IsCacheRefreshRequiredAsync(ct);
        }

        public void ClearAll() => Clear();

        protected override Task<bool> IsItemOutdatedAsync(string key, System.Threading.CancellationToken cancellationToken)
        {
            // Item cannot become outdated on its own, since the cache is refreshed completely when required.
            return Task.FromResult(false);
        }

        protected override async Task<bool> IsCacheRefreshRequiredAsync(System.Threading.CancellationToken cancellationToken)
        {
            using var repCtx = new ReadonlyRepositoryContext();
            // A missing row or value becomes "-", and blank values are mapped to "-" below, so
            // newValue is never blank and cannot look like the not-loaded state.
            var newValue = (await statusRepository.GetSingleAsync(StatusKey.PropertyTypeCacheStatusGuid, cancellationToken).ConfigureAwait(false))?.StatusValue?.ToLowerInvariant() ?? "-";

            if (string.IsNullOrWhiteSpace(newValue))
                newValue = "-";

            // A blank stored status always requests a refresh. Example: stored "" and row "ABC"
            // give stored "abc" and true, and the next call with "abc" returns false.
            if (string.IsNullOrWhiteSpace(CacheStatus))
            {
                CacheStatus = newValue;
                return true;
            }

            if (newValue == CacheStatus) return false;

            CacheStatus = newValue;
            return true;
        }

        protected override async Task<CustomPropertyTypeReadOnlyModel> GetFreshValueAsync(string key, System.Threading.CancellationToken cancellationToken)
        {
            var propertyTypeId = key;
            if (string.IsNullOrEmpty(propertyTypeId))
                return null;   // Return null not to pollute the cache.

            Log.DebugFormat("Loading of a fresh value for property type with ID '{0}' is required. We load all types to avoid having to many calls.", propertyTypeId);
            var loaded = await LoadAllPropertyTypesAsync(cancellationToken).ConfigureAwait(false);
            UpdatePropertyTypes(loaded);
            // SingleOrDefault throws if the provider returns two types with this ID, even though
            // UpdatePropertyTypes accepts that; an ID not found gives null.
            return loaded.SingleOrDefault(i => i?.PropertyTypeId == propertyTypeId);
        }

        private void UpdatePropertyTypes(IList<CustomPropertyTypeReadOnlyModel> loaded)
        {
            var dict = new Dictionary<string, CustomPropertyTypeReadOnlyModel>();

            foreach (var pt in loaded)
            {
                // Null models and empty IDs are skipped, and for duplicate IDs TryAdd keeps the
                // first one.
                if (!string.IsNullOrEmpty(pt?.PropertyTypeId))
                    dict.TryAdd(pt.PropertyTypeId, pt);
            }

            SetAllValues(dict);
        }

        private async Task<IList<CustomPropertyTypeReadOnlyModel>> LoadAllPropertyTypesAsync(System.Threading.CancellationToken ct)
        {
            var loaded = new List<CustomPropertyTypeReadOnlyModel>();

            var json = await customPropertyTypeProvider.GetAllTypesReadonly(true, ct).ConfigureAwait(false);
            // Copies into a new List, so callers get a mutable IList separate from the provider's
            // collection.
            loaded.AddRange(json);
            return loaded;
        }
    }
}

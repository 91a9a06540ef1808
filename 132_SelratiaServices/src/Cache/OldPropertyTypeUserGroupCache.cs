/*
 * Caches, for each property type ID string, the user group GUIDs linked to that property type. On
 * a miss it loads every property-type/user-group link from the repository and every property type
 * from the old property type cache. It then rebuilds the entries for all types at once through
 * SetAllValues and returns the one asked for. Items never expire one by one. Only a change in the
 * lowercased value of the property type status row, or an explicit RefreshAsync, invalidates them.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.CustomProperties;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Status = Selratia.Domain.DbEntities.SystemManagement.Status;

namespace Selratia.Services.Cache
{
    public class OldPropertyTypeUserGroupCache : CacheBaseAsync<string, PropertyTypeUserGroups>, IOldPropertyTypeUserGroupCache
    {
        
        private readonly IPropertyTypeUserGroupRepository propertyUserGroupRepository;
        private readonly IStatusRepository statusRepository;
        private readonly IOldPropertyTypeCache propertyTypeCache;

        public OldPropertyTypeUserGroupCache(IColibriLoggerSingleton log,
                                             IOldPropertyTypeUserGroupCacheKeeper propertyTypeUserGroupCacheKeeper,
                                             IStatusRepository statusRepository,
                                             IPropertyTypeUserGroupRepository propertyUserGroupRepository,
                                             IOldPropertyTypeCache propertyTypeCache) : base(log)
        {
            this.statusRepository = statusRepository;
            this.propertyUserGroupRepository = propertyUserGroupRepository;
            this.propertyTypeCache = propertyTypeCache;
            // The keeper is handed to Init as its concrete class, together with two time spans
            // whose handling belongs to the base cache.
            Init(propertyTypeUserGroupCacheKeeper as OldPropertyTypeUserGroupCacheKeeper, TimeSpan.FromMinutes(10), TimeSpan.FromSeconds(30));
        }

        public Task<PropertyTypeUserGroups> GetPropertyTypeGroupsAsync(string propertyTypeId, System.Threading.CancellationToken ct)
        {
            return GetValueAsync(propertyTypeId, ct);
        }

        public Task RefreshAsync(System.Threading.CancellationToken ct)
        {
            // Silently clear the cache since old-library has no inventory about consumers.
            Clear();
            return Task.CompletedTask;
        }

        protected override Task<bool> IsItemOutdatedAsync(string key, System.Threading.CancellationToken ct)
        {
            // Item cannot become outdated on its own, since the cache is refreshed completely when required.
            return Task.FromResult(false);
        }

        protected override async Task<bool> IsCacheRefreshRequiredAsync(System.Threading.CancellationToken ct)
        {
            using var repCtx = new ReadonlyRepositoryContext();
            // A missing status row or value becomes an empty string, and lowercasing means a
            // change only in letter case does not count as a new status.
            var newValue = (await statusRepository.GetSingleAsync(StatusKey.PropertyTypeCacheStatusGuid, ct).ConfigureAwait(false))?.StatusValue?.ToLowerInvariant() ?? "";

            if (newValue == CacheStatus) return false;

            // Storing the new value before returning true makes every following check return false
            // until the row changes again.
            CacheStatus = newValue;
            return true;
        }

        protected override async Task<PropertyTypeUserGroups> GetFreshValueAsync(string key, System.Threading.CancellationToken ct)
        {
            Log.DebugFormat("Loading of a fresh value for propertyTypeId '{0}' is required. We load all types to avoid having to many calls.", key);
            var loaded = await LoadAllPropertyUserGroupsAsync(ct).ConfigureAwait(false);
            var propertyTypes = await propertyTypeCache.GetAllAsync(ct).ConfigureAwait(false);
            // Maps each public ID to its internal Oid; two property types sharing an ID make
            // ToDictionary throw and the load fails.
            var dict = propertyTypes.ToDictionary(x => x.PropertyTypeId, x => x.Oid);
            // Fills the cache for every known type, so later lookups of other IDs hit without
            // another full load.
            UpdatePropertyUserGroups(loaded, propertyTypes);

            if (!dict.TryGetValue(key, out var propertyTypeOid))
            {
                // An ID with no matching property type gets an entry with an empty group array
                // rather than null.
                return new PropertyTypeUserGroups(key, Array.Empty<Guid>());
            }

            // Links are matched on the Oid, not on the string ID.
            var groups = loaded.Where(i => i.PropertyTypeOid == propertyTypeOid).ToArray();
            return new PropertyTypeUserGroups(key,
                                              groups
                                                  .Select(i => i.UserGroupOid)
                                                  .ToArray());
        }

        private void UpdatePropertyUserGroups(System.Collections.Generic.IList<PropertyTypeUserGroup> loaded, 
                                              System.Collections.Generic.IReadOnlyCollection<PropertyType> propertyTypes)
        {
            var result = new Dictionary<string, List<PropertyTypeUserGroup>>();
            foreach (var propType in propertyTypes)
            {
                // Every property type is seeded with an empty list, so types without any links are
                // still cached, with an empty group array.
                result.Add(propType.PropertyTypeId, new List<PropertyTypeUserGroup>());
            }

            // Two property types with the same Oid make ToDictionary throw.
            var oid2PropTypeDict = propertyTypes.ToDictionary(p => p.Oid, p => p.PropertyTypeId);
            foreach (var ugroup in loaded)
            {
                var propertyTypeOid = ugroup.PropertyTypeOid;

                // Links whose PropertyTypeOid matches no loaded property type are dropped.
                // Example: types A (Oid 1) and B (Oid 2) with links (1,g1), (1,g2), (3,g3) give A
                // → [g1, g2] and B → [], and g3 is discarded.
                if (oid2PropTypeDict.TryGetValue(propertyTypeOid, out var propertyId))
                {
                    if (!result.TryGetValue(propertyId, out var list))
                    {
                        list = new List<PropertyTypeUserGroup>();
                        result.Add(propertyId, list);
                    }
                    list.Add(ugroup);
                }
            }

            // Replaces all cached entries with the rebuilt map, and each value keeps only the user
            // group Oids of its links.
            SetAllValues(result.ToDictionary(i => i.Key, j => new PropertyTypeUserGroups(j.Key, j.Value.Select(k => k.UserGroupOid).ToArray())));
        }

        private Task<System.Collections.Generic.IList<PropertyTypeUserGroup>> LoadAllPropertyUserGroupsAsync(System.Threading.CancellationToken ct)
        {
            return propertyUserGroupRepository.GetAllAsync(ct);
        }
    }
}

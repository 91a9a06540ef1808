/*
 * Maps each property enumeration OID to the user-group OIDs linked to it. A miss for a non-empty
 * OID loads every link from the repository and every property type from IOldPropertyTypeCache. It
 * then stores an entry for each enumeration found in either source and returns the requested one.
 * Refresh follows the same status row as the property-type caches, and RefreshAsync clears the
 * entries directly.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.CustomProperties;

namespace Selratia.Services.Cache;

public class OldPropertyTypeEnumerationUserGroupCache : CacheBaseAsync<Guid, PropertyEnumerationGroups>, IOldPropertyTypeEnumerationUserGroupCache
{
    private readonly IPropertyEnumerationUserGroupRepository   propertyEnumerationUserGroupRepository;
    private readonly IStatusRepository                       statusRepository;
    private readonly IOldPropertyTypeCache                     propertyTypeCache;

    public OldPropertyTypeEnumerationUserGroupCache(
        IColibriLoggerSingleton log,
        IOldPropertyTypeEnumerationUserGroupCacheKeeper propertyTypeEnumerationUserGroupCacheKeeper,
        IStatusRepository statusRepository,
        IPropertyEnumerationUserGroupRepository propertyEnumerationUserGroupRepository,
        IOldPropertyTypeCache propertyTypeCache) : base(log)
    {
        this.statusRepository = statusRepository;
        this.propertyEnumerationUserGroupRepository = propertyEnumerationUserGroupRepository;
        this.propertyTypeCache    = propertyTypeCache;
        // Unlike the one-hour caches, this cache passes two spans to Init: ten minutes and thirty
        // seconds.
        Init(propertyTypeEnumerationUserGroupCacheKeeper as CacheKeeper<Guid, PropertyEnumerationGroups>, TimeSpan.FromMinutes(10), TimeSpan.FromSeconds(30));
    }

    public Task<PropertyEnumerationGroups> GetPropertyEnumerationGroupsAsync(Guid propertyEnumerationOid,
        CancellationToken ct)
    {
        return GetValueAsync(propertyEnumerationOid, ct);
    }

    public Task RefreshAsync(CancellationToken ct)
    {
        // Only the entries are cleared; CacheStatus is left as it is, so the status comparison is
        // unaffected.
        Clear();
        return Task.CompletedTask;
    }

    protected override Task<bool> IsItemOutdatedAsync(Guid key, CancellationToken ct)
    {
        // Method is never called because cache manages all items as one; never single items
        return Task.FromResult(false);
    }

    protected override async Task<bool> IsCacheRefreshRequiredAsync(CancellationToken ct)
    {
        using var readonlyRepositoryContext = new Domain.ExecutionContexts.ReadonlyRepositoryContext();

        var statusFound =
            await statusRepository.GetSingleAsync(StatusKey.PropertyTypeCacheStatusGuid, ct).ConfigureAwait(false);
        // Reads the same status key as the property-type caches, so a change to that row is seen
        // here too.
        var loadedStatus = (statusFound?.StatusValue ?? "").ToLowerInvariant();

        if (loadedStatus == CacheStatus)
        {
            return false;
        }

        CacheStatus = loadedStatus;
        return true;
    }

    protected override async Task<PropertyEnumerationGroups> GetFreshValueAsync(Guid key, CancellationToken ct)
    {
        Guid propertyTypeEnumerationOid = key;

        if (propertyTypeEnumerationOid == Guid.Empty)
        {
            return null;
        }

        Log.DebugFormat("Loading of a fresh value for property enumeration user group with OID '{0}' is required. We load all types to avoid having to many calls.", propertyTypeEnumerationOid);

        var loadedUserGroups = await LoadAllPropertyEnumerationUserGroupsAsync(ct).ConfigureAwait(false);
        // GetAllAsync can itself reload the property-type cache, and if its semaphore wait times
        // out it returns whatever that cache holds at the moment.
        var propertyTypes    = await propertyTypeCache.GetAllAsync(ct).ConfigureAwait(false);

        // ToHashSet drops repeated enumeration OIDs, which the Dictionary.Add calls in
        // UpdatePropertyEnumerationUserGroups would otherwise reject.
        UpdatePropertyEnumerationUserGroups(
            loadedUserGroups,
            propertyTypes.SelectMany(i => i.PropertyEnumeration).Select(j => j.Oid).ToHashSet());

        // The result is built from the raw links, so an OID with no links yields an empty group
        // list rather than null, even if no property type lists it.
        var data = loadedUserGroups.Where(i => i.PropertyEnumerationOid == propertyTypeEnumerationOid).ToArray();
        return new PropertyEnumerationGroups(
            propertyTypeEnumerationOid,
            [.. data.Select(i => i.UserGroupOid)]);
    }

    private void UpdatePropertyEnumerationUserGroups(IList<PropertyEnumerationUserGroup> loaded,
        ISet<Guid> allPropertyEnumerationOids)
    {
        var uniqueGroupsOrderedByEnumOid = new Dictionary<Guid, List<PropertyEnumerationUserGroup>>();

        // Ensure every property type has an entry
        foreach (var oid in allPropertyEnumerationOids)
        {
            // Seeding every known OID with an empty list stores an entry even for enumerations
            // that have no links.
            uniqueGroupsOrderedByEnumOid.Add(oid, []);
        }

        // Fill in user groups for property types
        foreach (var itemLoaded in loaded)
        {
            Guid enumOid = itemLoaded.PropertyEnumerationOid;

            // Links to enumerations absent from the property types still get an entry. With known
            // E1 and E2 and links (E1,G1), (E1,G2), (E3,G3), the result maps E1 to G1 and G2, E2
            // to nothing, and E3 to G3.
            if (!uniqueGroupsOrderedByEnumOid.TryGetValue(enumOid, out var userGroups))
            {
                userGroups = [];
                uniqueGroupsOrderedByEnumOid.Add(enumOid, userGroups);
            }

            // Repeated links are not merged, so a group linked twice to one enumeration appears
            // twice.
            userGroups.Add(itemLoaded);
        }

        SetAllValues(uniqueGroupsOrderedByEnumOid.ToDictionary(
            i => i.Key,
            i => new PropertyEnumerationGroups(
                i.Key,
                [.. i.Value.Select(j => j.UserGroupOid)])));
    }

    private Task<IList<PropertyEnumerationUserGroup>> LoadAllPropertyEnumerationUserGroupsAsync(CancellationToken ct)
    {
        return propertyEnumerationUserGroupRepository.GetAllAsync(ct);
    }
}

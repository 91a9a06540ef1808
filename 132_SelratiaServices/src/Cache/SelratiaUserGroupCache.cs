/*
 * Caches all user groups keyed by OID, loaded from the user group repository in one call and tied
 * to the user group cache status marker. A full read takes a single-slot semaphore, reloads
 * everything when the marker has changed and otherwise returns the stored groups. A timeout or
 * cancellation gives an empty list rather than the cached values. A miss on one OID also reloads
 * every group, and single entries are never reported outdated.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

using Selratia.Framework.Architecture;
using Selratia.Framework.Synchronization;

namespace Selratia.Services.Cache;

public class SelratiaUserGroupCache : CacheBaseAsync<Guid, ColibriUserGroup>, IColibriUserGroupCache
{
    private readonly IColibriUserGroupRepository selratiaUserGroupRepository;
    private readonly IStatusRepository statusRepository;
    /// <summary>
    /// With a count of one, only one full read checks and reloads at a time.
    /// </summary>
    private readonly SemaphoreSlimExtended semaphore = new SemaphoreSlimExtended(1);

    public SelratiaUserGroupCache(
        IColibriLoggerSingleton log,
        IColibriUserGroupCacheKeeper selratiaUserGroupCacheKeeper,
        IStatusRepository statusRepository,
        IColibriUserGroupRepository selratiaUserGroupRepository)
        : base(log)
    {

        this.statusRepository = statusRepository;
        this.selratiaUserGroupRepository = selratiaUserGroupRepository;

        this.Init(selratiaUserGroupCacheKeeper as SelratiaUserGroupCacheKeeper, TimeSpan.FromMinutes(5));
    }

    public Task<IReadOnlyCollection<ColibriUserGroup>> GetAllColibriUserGroupsAsync(CancellationToken ct)
    {
        return this.GetAllAsync(ct);
    }

    public Task<ColibriUserGroup?> GetAsync(Guid oid, CancellationToken ct)
    {
        return this.GetValueAsync(oid, ct);
    }

    private async Task<IReadOnlyCollection<ColibriUserGroup>> GetAllAsync(CancellationToken ct)
    {
        var waitSuccess = false;
        try
        {
            waitSuccess = await this.semaphore.WaitAsync(TimeSpan.FromSeconds(30), ct).ConfigureAwait(false);
            // After 30 seconds without the semaphore, an empty list is returned, not the cached
            // groups.
            if (!waitSuccess)
            {
                this.Log.Debug("was not able to enter semaphore slim");
                return new List<ColibriUserGroup>();
            }


            var needToLoad = await this.IsCacheRefreshRequiredAsync(ct).ConfigureAwait(false);
            // A token cancelled after the status check returns an empty list before the stored
            // groups are cleared.
            if (ct.IsCancellationRequested)
            {
                this.Log.Debug($"{nameof(this.IsCacheRefreshRequiredAsync)} was cancelled");
                return new List<ColibriUserGroup>();
            }

            if (!needToLoad)
            {
                return this.GetAllValues();
            }

            // Stored groups are dropped before the load, so a failed or cancelled load leaves the
            // cache empty.
            this.Clear();

            Dictionary<Guid, ColibriUserGroup> loaded;
            try
            {
                loaded = await this.LoadAllValuesAsync(ct).ConfigureAwait(false);
            }
            catch
            {
                // A failed load forgets the marker, so the next call loads again.
                this.CacheStatus = null;
                throw;
            }
            // Cancellation after loading returns an empty list and discards the loaded groups, so
            // the cache stays empty.
            if (ct.IsCancellationRequested)
            {
                this.Log.Debug($"{nameof(this.LoadAllValuesAsync)} was cancelled");
                return new List<ColibriUserGroup>();
            }

            this.SetAllValues(loaded);

            // The dictionary's value collection is returned directly.
            return loaded.Values;
        }
        finally
        {
            if (waitSuccess)
            {
                this.semaphore.Release();
            }
        }
    }


    // Leave it for user group for now
    protected override Task<bool> IsItemOutdatedAsync(Guid key, CancellationToken ct)
    {
        // Always false, so entries change only through a full reload.
        return Task.FromResult(false);
    }

    protected override async Task<bool> IsCacheRefreshRequiredAsync(CancellationToken ct)
    {
        using (new ReadonlyRepositoryContext())
        {
            // A missing status or value becomes an empty string, and the value is lowercased
            // before it is compared with the stored marker.
            var newStatus = (await this.statusRepository.GetSingleAsync(StatusKey.ColibriUserGroupCacheStatusGuid, ct).ConfigureAwait(false))?.StatusValue?.ToLowerInvariant() ?? string.Empty;

            if (newStatus == CacheStatus)
            {
                return false;
            }

            // Storing the new marker means each change counts once. After a failed load, the catch
            // in GetAllAsync resets it to null, so the change is seen again.
            CacheStatus = newStatus;
            return true;
        }
    }

    protected override async Task<ColibriUserGroup?> GetFreshValueAsync(Guid key, CancellationToken ct)
    {
        Guid selratiaUserGroupOid = key;
        if (selratiaUserGroupOid == Guid.Empty)
        {
            return null;
        }

        this.Log.DebugFormat("Loading of a fresh value for selratia user group with OID '{0}' is required. We load all types to avoid having to many calls.", selratiaUserGroupOid);
        // A miss on one key loads and stores all groups; an OID not among them returns null.
        var loaded = await this.LoadAllValuesAsync(ct).ConfigureAwait(false);
        this.SetAllValues(loaded);
        if (loaded.TryGetValue(selratiaUserGroupOid, out var selratiaUserGroup))
        {
            return selratiaUserGroup;
        }

        return null;
    }

    private async Task<Dictionary<Guid, ColibriUserGroup>> LoadAllValuesAsync(CancellationToken ct)
    {
        var loaded = await this.selratiaUserGroupRepository.GetAllAsync(ct).ConfigureAwait(false);
        // ToDictionary throws ArgumentException when two groups share an OID.
        return loaded.ToDictionary(i => i.Oid, j => j);
    }
}

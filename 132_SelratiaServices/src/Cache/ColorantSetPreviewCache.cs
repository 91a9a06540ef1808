/*
 * Keeps the colorant set previews that the repository reports as accessible, loaded in one call
 * through the folder repository and claims principal provider and stored keyed by OID. A bulk read
 * takes a single-slot semaphore and asks whether the colorant-set change status marker moved. If
 * it did, the cache is cleared and everything is reloaded; otherwise the cached values are
 * returned. A miss on one key also reloads the full accessible set rather than one row, and items
 * are never reported outdated on their own.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Synchronization;

namespace Selratia.Services.Cache;

public class ColorantSetPreviewCache : CacheBaseAsync<Guid, IColorantSetPreview>, IColorantSetPreviewCache
{
    /// <summary>
    /// With a count of one, only one bulk read checks and reloads at a time.
    /// </summary>
    private readonly SemaphoreSlimExtended semaphore = new SemaphoreSlimExtended(1);

    public ColorantSetPreviewCache(
        IColibriLoggerSingleton log,
        IColorantSetPreviewCacheKeeper colorantSetPreviewCacheKeeper,
        IStatusRepository statusRepository,
        IColorantSetRepository colorantSetRepository,
        IFolderRepository folderRepository,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
        : base(log)
    {
        this.statusRepository = statusRepository;
        this.colorantSetRepository = colorantSetRepository;
        this.folderRepository = folderRepository;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
        // The as cast passes null to Init when the keeper is not a ColorantSetPreviewCacheKeeper.
        this.Init(colorantSetPreviewCacheKeeper as ColorantSetPreviewCacheKeeper, TimeSpan.FromMinutes(15)); // 15 Minutes
    }

    private readonly IStatusRepository statusRepository;
    private readonly IColorantSetRepository colorantSetRepository;
    private readonly IFolderRepository folderRepository;
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;

    public Task<IReadOnlyCollection<IColorantSetPreview>> GetAllAccessibleColorantSetPreviewsAsync(CancellationToken ct)
    {
        return this.GetAllInternalAsync(ct);
    }

    private async Task<IReadOnlyCollection<IColorantSetPreview>> GetAllInternalAsync(CancellationToken ct)
    {
        var waitSuccess = false;
        try
        {
            // After a 30-second timeout the current cached values are returned without a refresh.
            waitSuccess = await this.semaphore.WaitAsync(TimeSpan.FromSeconds(30), ct).ConfigureAwait(false);
            if (!waitSuccess)
            {
                return this.GetAllValues();
            }

            // IsCacheRefreshRequiredAsync overwrites CacheStatus, so the old marker is kept and
            // put back if loading fails. Without that, the next call would see no change and
            // return the emptied cache.
            var previousStatus = this.CacheStatus;
            var needToRefresh = await this.IsCacheRefreshRequiredAsync(ct).ConfigureAwait(false);
            if (!needToRefresh)
            {
                return this.GetAllValues();
            }

            IList<IColorantSetPreview> loaded;
            try
            {
                // The cache is emptied before loading, so a failed load leaves it empty until a
                // later refresh succeeds.
                this.Clear();
                loaded = await this.LoadAllAsync(ct).ConfigureAwait(false);
            }
            catch
            {
                this.CacheStatus = previousStatus;
                throw;
            }

            // Replaces the stored values with the loaded set keyed by OID.
            this.UpdatePropertyEnumerationUserGroups(loaded);

            // A new list is returned, so the caller never holds the loaded list itself.
            return new List<IColorantSetPreview>(loaded);
        }
        finally
        {
            // Only a caller that entered the semaphore releases it; a timed-out or cancelled wait
            // leaves waitSuccess false and skips this.
            if (waitSuccess)
            {
                this.semaphore.Release();
            }
        }
    }


    protected override Task<bool> IsItemOutdatedAsync(Guid key, CancellationToken ct)
    {
        return Task.FromResult(false);
    }

    protected override async Task<bool> IsCacheRefreshRequiredAsync(CancellationToken ct)
    {
        // The status read runs inside a ReadonlyRepositoryContext scope, which is disposed once
        // the comparison is done.
        using (new ReadonlyRepositoryContext())
        {
            var newStatus = (await this.statusRepository.GetSingleAsync(STATUS.COLORANTSET_CHANGE, ct).ConfigureAwait(false))?.StatusValue?.ToLowerInvariant() ?? string.Empty;

            if (newStatus == this.CacheStatus)
            {
                return false;
            }

            this.CacheStatus = newStatus;
            return true;
        }
    }

    /// <summary>
    /// A miss on one OID loads all accessible previews, and that load also replaces the stored set.
    /// An OID not among them gives null after the load. This path does not take the semaphore.
    /// </summary>
    protected override async Task<IColorantSetPreview?> GetFreshValueAsync(Guid key, CancellationToken ct)
    {
        Guid colorantSetOid = key;
        if (colorantSetOid == Guid.Empty)
        {
            return null;
        }

        this.Log.DebugFormat("Loading of a fresh value for colorant set with OID '{0}' is required. We load all types to avoid having to many calls.", colorantSetOid);
        IList<IColorantSetPreview> loaded = await this.LoadAllAsync(ct).ConfigureAwait(false);
        this.UpdatePropertyEnumerationUserGroups(loaded);
        return loaded.FirstOrDefault(i => i.Oid == colorantSetOid);
    }

    private void UpdatePropertyEnumerationUserGroups(IList<IColorantSetPreview> loaded)
    {
        // ToDictionary throws ArgumentException if two previews share an OID.
        var loaded2 = loaded.ToDictionary(i => i.Oid, j => j);

        this.SetAllValues(loaded2);
    }

    private Task<IList<IColorantSetPreview>> LoadAllAsync(CancellationToken ct)
    {
        return this.colorantSetRepository.GetAccessibleColorantSetPreviewsAsync(this.folderRepository, this.selratiaClaimsPrincipalProvider, ct);
    }
}

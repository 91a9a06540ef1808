/*
 * Caches the library root folder list per user id, loading one folder per folder type from the
 * folder repository and applying white-label display names. Staleness is driven by status rows:
 * each folder type maps to a status OID, and when any of those StatusValue strings differs from
 * the value last seen in lastStatusMap, the whole cache is cleared and then reloaded on demand. On
 * top of that, the base class drops everything after 15 minutes. For 30 seconds after a key's
 * timestamp, the cached tree is returned without any status query.
 */
using System.Collections.Concurrent;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Services.Cache;

public class AccessibleFoldersCache : CacheBaseAsync<string, IReadOnlyCollection<LibraryFolder>>, IAccessibleFoldersCache
{
    private readonly IStatusRepository                          statusRepository;
    private readonly IFolderRepository                          folderRepository;
    private readonly IUserState                                 userState;
    private readonly IObjectFactory                             objectFactory;
    /// <summary>
    /// Holds the last StatusValue seen per folder type and is shared by every user key, so one
    /// changed status clears the trees of all users; it is updated as a side effect of
    /// CheckIfUpdateRequiredAsync.
    /// </summary>
    private readonly ConcurrentDictionary<FolderType.FolderTypeEnum , string> lastStatusMap = new(); // status pro folderType

    public AccessibleFoldersCache(IColibriLoggerSingleton log, IAccessibleFoldersCacheKeeper accessibleFoldersCacheKeeper,
                                  IStatusRepository statusRepository, IFolderRepository folderRepository, IUserState userState,
                                  IObjectFactory objectFactory) : base(log)
    {
        this.statusRepository = statusRepository;
        this.folderRepository = folderRepository;
        this.userState        = userState;
        this.objectFactory    = objectFactory;

        // Example with these spans: a tree stamped at 10:00:00 is served without checks until
        // 10:00:30, and the whole cache is cleared once its last clear is more than 15 minutes
        // old.
        Init(accessibleFoldersCacheKeeper as CacheKeeper<string, IReadOnlyCollection<LibraryFolder>>, TimeSpan.FromMinutes(15), TimeSpan.FromSeconds(30));
    }

    /// <summary>
    /// Resolved through objectFactory on every access, which in the load loop means once per folder
    /// added.
    /// </summary>
    private IWhiteLabelService WhiteLabelService => objectFactory.Create<IWhiteLabelService>();

    public Task<IReadOnlyCollection<LibraryFolder>> GetFolderTreeAsync(CancellationToken ct)
    {
        return GetValueAsync(userState.GetUserId(), ct);
    }

    public Task RefreshFoldersAsync(CancellationToken ct)
    {
        // Clearing lastStatusMap as well makes the next check treat every non-empty status as
        // changed, so the next request clears again and reloads from the database.
        Clear();
        lastStatusMap.Clear();
        return Task.CompletedTask;
    }

    protected override Task<bool> IsItemOutdatedAsync(string key, CancellationToken ct)
    {
        // Never reports a single item as stale, so a tree is reloaded only after the whole cache
        // was cleared or when the key has no entry.
        return Task.FromResult(false);
    }

    private async Task<bool> CheckIfUpdateRequiredAsync(CancellationToken ct)
    {
        bool anyChanged = false;

        var folderTypes = FolderType.AllFolderTypes.ToArray();
        var statusOids  = folderTypes.Select(i => FolderTypeCacheStatusKeyMap.CacheStatusMap[i.Enum]).ToArray();

        var statusItems = await statusRepository.GetByOidsAsync(statusOids, ct).ConfigureAwait(false);
        var latestStatusMap = statusItems.ToDictionary(i => i.Oid, i => i); // Guid → Status

        foreach (var folderType in FolderType.AllFolderTypes)
        {
            var statusGuid = FolderTypeCacheStatusKeyMap.CacheStatusMap[folderType.Enum];
            // A missing status row counts as an empty string, so a type without a row never
            // reports a change. On the first check, with an empty map, any type with a non-empty
            // value does.
            var latest = (latestStatusMap.TryGetValue(statusGuid, out var l) ? l : null)?.StatusValue ?? "";

            var last = lastStatusMap.TryGetValue(folderType.Enum, out var l2) ? l2 : "";

            if (latest != last)
            {
                // The stored value moves forward during the check itself, so a change is reported
                // only once, on the first call that sees it.
                lastStatusMap.AddOrUpdate(folderType.Enum, latest, (k, v) => latest);
                anyChanged = true;
            }
        }

        return anyChanged;
    }

    protected override Task<bool> IsCacheRefreshRequiredAsync(CancellationToken ct)
    {
        return CheckIfUpdateRequiredAsync(ct);
    }

    /// <summary>
    /// The key is not passed on, so every key is filled from the same repository query.
    /// </summary>
    protected override Task<IReadOnlyCollection<LibraryFolder>> GetFreshValueAsync(string key, CancellationToken ct)
    {
        return LoadFolderTreeFromDatabaseAsync(ct);
    }

    private async Task<IReadOnlyCollection<LibraryFolder>> LoadFolderTreeFromDatabaseAsync(CancellationToken ct)
    {
        List<LibraryFolder> folderList = [];
        try
        {
            var folderTypes = FolderType.AllFolderTypes;
            var folders     = await folderRepository.GetAllLibraryFoldersAsync(folderTypes, ct).ConfigureAwait(false);

            // Ordering by the status GUID fixes the order of the returned list. For each type only
            // the first matching folder is kept, and types with no folder are skipped.
            foreach (var folderType in folderTypes.OrderBy(i => i.FolderCacheStatusGuid))
            {
                var libraryFolder = folders.FirstOrDefault(f => f.FolderTypeClass == folderType);
                if (libraryFolder == null)
                {
                    continue;
                }

                // Sets the display name on the repository's folder object before it is cached.
                libraryFolder.NameOverride = WhiteLabelService.WhitenDisplayName(folderType);
                folderList.Add(libraryFolder);
                Log.DebugFormat("LoadRootFoldersFromDatabaseAsync: folderList:{0}", folderList.Count());
            }
        }
        catch (OperationCanceledException)
        {
            Log.Debug("A task was cancelled.");
            throw;
        }
        catch (Exception e)
        {
            // As with cancellation, the exception is rethrown after logging, so GetValueAsync
            // caches nothing for this key and the caller sees the failure.
            Log.Error("Error in LoadRootFoldersFromDatabase: ", e);
            throw;
        }

        Log.DebugFormat("End LoadRootFoldersFromDatabaseAsync: folderList:'{0}'", folderList.Count);
        return folderList;
    }
}

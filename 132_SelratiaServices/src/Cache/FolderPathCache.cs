/*
 * Maps a folder OID and folder type to the folder's path string, loaded from the folder repository
 * and cached per key. Staleness is tracked per folder type. Each lookup reads that type's status
 * marker and compares it with the last marker seen for the type, and a change empties the whole
 * cache. There is no refresh check for the cache as a whole.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;

using Selratia.Framework.Architecture;

using System.Collections.Concurrent;

using FolderTypeEnum = Selratia.Domain.Constants.FolderType.FolderTypeEnum;

namespace Selratia.Services.Cache;

public class FolderPathCache : CacheBaseAsync<FolderPathCacheKey, string?>, IFolderPathCache
{

    private readonly IStatusRepository statusRepository;
    private readonly IFolderRepository folderRepository;


    /// <summary>
    /// Last status marker seen per folder type. An entry is added on the first lookup of a type and
    /// updated when the database value differs.
    /// </summary>
    private readonly ConcurrentDictionary<FolderTypeEnum, string> lastStatusMap = new ConcurrentDictionary<FolderTypeEnum, string>();

    public FolderPathCache(
        IColibriLoggerSingleton log,
        IFolderPathCacheKeeper folderPathCacheKeeper,
        IStatusRepository statusRepository,
        IFolderRepository folderRepository)
        : base(log)
    {
        this.statusRepository = statusRepository;
        this.folderRepository = folderRepository;
        this.Init(folderPathCacheKeeper as FolderPathCacheKeeper, TimeSpan.FromMinutes(15), TimeSpan.FromSeconds(30));
    }

    public async Task<string?> GetFolderPathAsync(FolderPathCacheKey folderPathCacheKey, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(folderPathCacheKey);

        // The key is rebuilt from the given key's fields before the lookup.
        return await this.GetValueAsync(new FolderPathCacheKey(folderPathCacheKey.FolderOid, folderPathCacheKey.FolderTypeEnum), ct).ConfigureAwait(false);
    }

    public async Task<string?> GetFolderPathAsync(LibraryFolder libraryFolder, CancellationToken ct)
    {
        Check.ArgumentNullCheck(libraryFolder, nameof(libraryFolder), nameof(GetFolderPathAsync));

        return await this.GetValueAsync(new FolderPathCacheKey(libraryFolder.Oid, libraryFolder.FolderType), ct).ConfigureAwait(false);
    }

    protected override async Task<bool> IsItemOutdatedAsync(FolderPathCacheKey key, CancellationToken ct)
    {
        var folderTypeStatusOid = FolderTypeCacheStatusKeyMap.CacheStatusMap[key.FolderTypeEnum];
        var status = await this.statusRepository.GetSingleAsync(folderTypeStatusOid, ct);
        var dbStatus = status?.StatusValue ?? string.Empty;

        // On the first lookup of a folder type, GetOrAdd stores the current database value, so
        // that lookup compares equal and is not outdated. For example, stored 'a' against database
        // 'b' gives false here; the map then becomes 'b', the cache is cleared and true is
        // returned.
        var returnValue =
            this.lastStatusMap.GetOrAdd(key.FolderTypeEnum,
                                    (k, v) => v,
                                    dbStatus) == dbStatus;

        if (!returnValue)
        {
            this.lastStatusMap.AddOrUpdate(
                key.FolderTypeEnum,
                dbStatus,
                (k, v) => dbStatus);
            // Any cached path of this folder type may be stale now. Cached entries cannot be
            // replaced one by one, so the whole cache is emptied and the fresh path is stored.
            this.Clear();
        }

        // True means the entry for this key is outdated.
        return !returnValue;
    }

    /// <summary>
    /// Always false, because staleness is decided per item in IsItemOutdatedAsync.
    /// </summary>
    protected override Task<bool> IsCacheRefreshRequiredAsync(CancellationToken ct)
    {
        return Task.FromResult(false);
    }

    protected override Task<string?> GetFreshValueAsync(FolderPathCacheKey key, CancellationToken ct)
    {
        // Only the folder OID reaches the repository; the folder type only selects the status
        // marker.
        return this.folderRepository.GetFolderPathAsync(key.FolderOid, ct);
    }
}

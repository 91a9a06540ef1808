/*
 * Maps recipe folder paths to folder Oids, creating any missing result folders along the path on a
 * cache miss. It plugs into the async cache base class. GetFolderOidAsync goes through the base
 * lookup, GetFreshValueAsync supplies a value by finding or creating the leaf folder, and
 * IsItemOutdatedAsync never invalidates an entry. IsCacheRefreshRequiredAsync compares a status
 * row with the last value seen. Init ties the cache to its keeper with a one-hour time span.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using System.Threading;
using Selratia.Domain.Tuples;

namespace Selratia.Services.Cache;

public class RecipeFolderPathCache : CacheBaseAsync<string, Guid>, IRecipeFolderPathCache
{
    private readonly IFolderRepository folderRepository;
    private readonly IStatusRepository statusRepository;
    private readonly IUserState userState;

    private readonly IColibriLoggerSingleton logger;
    private readonly IFolderFactory folderFactory;
    private readonly IUserGroupFolderFactory userGroupFolderFactory;

    /// <summary>
    /// Shared by every lookup: folders created on a cache miss receive only the default folder
    /// access group.
    /// </summary>
    private static readonly FolderCreationOption FolderCreationOption =
        new(FolderCreationGroupInheritanceEnum.UseOnlyDefaultFolderAccessGroup);

    public RecipeFolderPathCache(
        IColibriLoggerSingleton loggerSingleton,
        IFolderRepository folderRepository,
        IStatusRepository statusRepository,
        IRecipeFolderCacheKeeper recipeFolderCacheKeeper,
        IUserState userState, IFolderFactory folderFactory, IUserGroupFolderFactory userGroupFolderFactory)
        : base(loggerSingleton)
    {
        this.folderRepository = folderRepository;
        this.statusRepository = statusRepository;
        this.userState = userState;

        logger = loggerSingleton;
        this.folderFactory = folderFactory;
        this.userGroupFolderFactory = userGroupFolderFactory;
        // The keeper is cast to the concrete type; if a different implementation were injected,
        // the as cast would pass null.
        Init(recipeFolderCacheKeeper as RecipeFolderCacheKeeper, TimeSpan.FromHours(1));
    }

    public async Task<Guid> GetFolderOidAsync(string folderPath, CancellationToken cancellationToken)
    {
        return await GetValueAsync(folderPath, cancellationToken).ConfigureAwait(false);
    }

    protected override async Task<bool> IsItemOutdatedAsync(string key, CancellationToken cancellationToken)
    {
        // Folder oids never change
        await Task.Delay(0, cancellationToken).ConfigureAwait(false);
        return false;
    }

    protected override async Task<bool> IsCacheRefreshRequiredAsync(CancellationToken cancellationToken)
    {
        // The status is lower-cased before the comparison, so a change only in letter case does
        // not count; a new value is stored in CacheStatus, so it requests a refresh only once.
        string s = (await statusRepository
            .GetSingleAsync(StatusKey.ResultFolderCacheStatusGuid, cancellationToken).ConfigureAwait(false))
            .StatusValue.ToLowerInvariant();

        if (s != CacheStatus)
        {
            CacheStatus = s;
            return true;
        }

        return false;
    }

    protected override async Task<Guid> GetFreshValueAsync(string key, CancellationToken cancellationToken)
    {
        string folderPath = key;
        // Creating the path is part of the lookup, so the first request for a new path adds
        // folders to the repository.
        var folder = await TryCreateFolderFromPathAsync(folderPath, cancellationToken).ConfigureAwait(false);
        return folder.Oid;
    }

    private async Task<Folder> TryCreateFolderFromPathAsync(string folderPath, CancellationToken cancellationToken)
    {
        var currFolder = await folderRepository.TryCreateFolderPathAndGetLeafFolderAsync(
            userState,
            folderPath, FolderType.Result, FolderCreationOption, logger, folderFactory, userGroupFolderFactory,
            cancellationToken).ConfigureAwait(false);

        if (currFolder == null)
        {
            // Throws instead of returning Guid.Empty, so no folder Oid is produced for a path that
            // could neither be found nor created.
            throw new Exception($"Could not find/create folder path '{folderPath}'.");
        }

        return currFolder;
    }
}

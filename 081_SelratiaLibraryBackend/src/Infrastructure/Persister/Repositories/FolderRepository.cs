/*
 * Passes folder requests to FolderQueries, each on a newly created search context, and wraps the
 * synchronous results in completed tasks. Most list methods sort by FolderType; the flat-by-type,
 * top-level and child-folder methods keep the order returned by the query.
 */
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.Queries;

namespace Selratia.Library.Backend.Infrastructure.Persister.Repositories;

public class FolderRepository (IDbSearchContextProvider dbSearchContextProvider) : IFolderRepository
{

    /// <summary>
    /// Loads every folder without a group filter.
    /// </summary>
    public Task<List<FolderNode>> GetAllAsync()
    {
        return Task.FromResult(FolderQueries.LoadAllFolders(dbSearchContextProvider.CreateDbSearchContext()).OrderBy(f => f.FolderType).ToList());
    }

    /// <summary>
    /// Runs synchronously despite its name; the returned task is already complete.
    /// </summary>
    public Task<FolderNode> LoadFolderAsync(Guid folderOid, ISet<Guid> userGroups)
    {
        return Task.FromResult(FolderQueries.LoadFolderAsync(dbSearchContextProvider.CreateDbSearchContext(), folderOid, userGroups));
    }

    public Task<List<FolderNode>> GetAllByUserGroupsAsync(ISet<Guid> userGroups)
    {
        var result = FolderQueries.LoadFoldersByUserGroups(dbSearchContextProvider.CreateDbSearchContext(), userGroups);
        return Task.FromResult(result.OrderBy(f => f.FolderType).ToList());
    }

    /// <summary>
    /// Materializes the rows first, so the sort by FolderType runs in memory.
    /// </summary>
    public Task<List<FolderNode>> GetAllFlatByUserGroupsAsync(ISet<Guid> userGroups)
    {
        var result = FolderQueries.LoadFoldersFlatByUserGroups(dbSearchContextProvider.CreateDbSearchContext(), userGroups);
        return Task.FromResult(result.ToList().OrderBy(f => f.FolderType).ToList());
    }

    public Task<List<FolderNode>> GetAllByUserGroupsAndTypeAsync(ISet<Guid> userGroups, FolderTypeEnum folderType)
    {
        var result = FolderQueries.LoadFoldersByUserGroupsAndType(dbSearchContextProvider.CreateDbSearchContext(), userGroups, folderType);
        return Task.FromResult(result.OrderBy(f => f.FolderType).ToList());
    }

    /// <summary>
    /// No sorting is applied; the order is whatever the query returns.
    /// </summary>
    public Task<List<FolderNode>> GetAllFlatByUserGroupsAndTypeAsync(ISet<Guid> userGroups, FolderTypeEnum folderType)
    {
        var result = FolderQueries.LoadFoldersFlatByUserGroupsAndType(dbSearchContextProvider.CreateDbSearchContext(), userGroups, folderType);
        return Task.FromResult(result.ToList());
    }

    /// <summary>
    /// Same as the single-type overload, but matches any folder type in the set.
    /// </summary>
    public Task<List<FolderNode>> GetAllFlatByUserGroupsAndTypeAsync(
        ISet<Guid> userGroups,
        ISet<FolderTypeEnum> folderTypes)
    {
        var result = FolderQueries.LoadFoldersFlatByUserGroupsAndTypes(
            dbSearchContextProvider.CreateDbSearchContext(),
            userGroups,
            folderTypes);
        return Task.FromResult(result.ToList());
    }

    /// <summary>
    /// Unsorted; runs synchronously on a fresh context.
    /// </summary>
    public Task<List<FolderNode>> GetOnlyTopLevelFoldersAsync(ISet<Guid> userGroups, FolderTypeEnum folderType)
    {
        var result = FolderQueries.GetOnlyTopLevelFoldersAsync(dbSearchContextProvider.CreateDbSearchContext(), userGroups, folderType);
        return Task.FromResult(result.ToList());
    }

    /// <summary>
    /// Unsorted; only folders under the given parent that the groups allow are returned.
    /// </summary>
    public Task<List<FolderNode>> GetChildFoldersAsync(ISet<Guid> userGroups, Guid parenFolderOid)
    {
        var result = FolderQueries.GetChildFoldersAsync(dbSearchContextProvider.CreateDbSearchContext(), userGroups, parenFolderOid);
        return Task.FromResult(result.ToList());
    }
}

/*
 * Declares async reads of folder nodes, either unfiltered or limited to a set of user group ids,
 * and optionally narrowed by one folder type or a set of types. Variants are named plain, flat,
 * top-level only, or children of one parent folder, and a single folder lookup may yield no node.
 */
using Selratia.Library.Backend.Adapters.Entities.Results;

namespace Selratia.Library.Backend.Adapters.Repositories;

public interface IFolderRepository
{
    Task<List<FolderNode>> GetAllAsync();
    Task<FolderNode?> LoadFolderAsync(Guid folderOid, ISet<Guid> userGroups);

    Task<List<FolderNode>> GetAllByUserGroupsAsync(ISet<Guid> userGroups);
    Task<List<FolderNode>> GetAllFlatByUserGroupsAsync(ISet<Guid> userGroups);

    Task<List<FolderNode>> GetAllByUserGroupsAndTypeAsync(ISet<Guid> userGroups, FolderTypeEnum folderType);
    Task<List<FolderNode>> GetAllFlatByUserGroupsAndTypeAsync(ISet<Guid> userGroups, FolderTypeEnum folderType);
    Task<List<FolderNode>> GetAllFlatByUserGroupsAndTypeAsync(ISet<Guid> userGroups, ISet<FolderTypeEnum> folderTypes);

    Task<List<FolderNode>> GetOnlyTopLevelFoldersAsync(ISet<Guid> userGroups, FolderTypeEnum folderType);
    Task<List<FolderNode>> GetChildFoldersAsync(ISet<Guid> userGroups, Guid parenFolderOid);
}

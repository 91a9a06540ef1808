/*
 * Loads folder trees and flat folder lists from the folder repository, filtered by user group and
 * optionally by folder type. Loads without a type filter prune color chart folders at every
 * nesting level by mutating the lists the repository returned, in place. The type-filtered and
 * top-level loads return repository data unchanged.
 */
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;

namespace Selratia.Library.Backend.Adapters.Facades;

public class FolderFacade
{
  private readonly IFolderRepository folderRepository;

  public FolderFacade(IFolderRepository folderRepository)
  {
    this.folderRepository = folderRepository;
  }

  public async Task<List<FolderNode>> LoadAllFoldersAsync()
  {
    var folders = await folderRepository.GetAllAsync();
    
    RemoveColorChartFolders(folders);
    
    return folders;
  }

  public async Task<FolderNode> LoadFolderAsync(Guid folderOid, ISet<Guid> userGroups)
  {
    var folder = await folderRepository.LoadFolderAsync(folderOid, userGroups);
    // A requested folder that is itself a color chart is hidden by returning null, the same result
    // as a folder the repository did not find.
    if(folder != null && folder.FolderType == FolderTypeEnum.ColorChartId)
    {
      return null;
    }
    
    // Pruning only reaches children held as a List<FolderNode>, and the null-conditional also
    // covers a missing folder.
    if(folder?.Children is List<FolderNode> folders)
    {
      RemoveColorChartFolders(folders);
    }
    
    return folder;
  }

  public async Task<List<FolderNode>> LoadFoldersByUserGroupAsync(ISet<Guid> groups)
  {
    var folders = await folderRepository.GetAllByUserGroupsAsync(groups);
    
    RemoveColorChartFolders(folders);
    
    return folders;
  }
  
  public async Task<List<FolderNode>> LoadFoldersFlatByUserGroupAsync(ISet<Guid> groups)
  {
    var folders = await folderRepository.GetAllFlatByUserGroupsAsync(groups);

    RemoveColorChartFolders(folders);
    
    return folders;
  }
  
  public Task<List<FolderNode>> LoadFoldersByUserGroupAndTypeAsync(ISet<Guid> groups, 
    FolderTypeEnum folderType)
  {
    return folderRepository.GetAllByUserGroupsAndTypeAsync(groups, folderType);
  }

  public Task<List<FolderNode>> LoadFoldersFlatByUserGroupAndTypeAsync(ISet<Guid> groups, 
    FolderTypeEnum folderType)
  {
    return folderRepository.GetAllFlatByUserGroupsAndTypeAsync(groups, folderType);
  }

  public Task<List<FolderNode>> LoadFoldersFlatByUserGroupAndTypeAsync(
    ISet<Guid> groups, 
    ISet<FolderTypeEnum> folderTypes)
  {
    return folderRepository.GetAllFlatByUserGroupsAndTypeAsync(groups, folderTypes);
  }

  public Task<List<FolderNode>> GetOnlyTopLevelFoldersAsync(ISet<Guid> groups, FolderTypeEnum folderType)
  {
    return folderRepository.GetOnlyTopLevelFoldersAsync(groups, folderType);
  }
  
  public async Task<List<FolderNode>> GetChildFoldersAsync(ISet<Guid> groups, Guid parentFolderOid)
  {
    var folders = await folderRepository.GetChildFoldersAsync(groups, parentFolderOid);
    
    RemoveColorChartFolders(folders);
    
    return folders;
  }

  /// <summary>
  /// Removes matching folders at this level before recursing, so their subtrees are never visited.
  /// For example, [A(children: C chart, D), B chart] becomes [A(children: D)].
  /// </summary>
  private static void RemoveColorChartFolders(List<FolderNode> folders)
  {
    folders.RemoveAll(f => f.FolderType == FolderTypeEnum.ColorChartId);
    foreach(var folder in folders)
    {
      // Children stored in any other collection type are left unpruned.
      if(folder.Children is List<FolderNode> subFolders)
      {
        RemoveColorChartFolders(subFolders);
      }
    }
  }
}

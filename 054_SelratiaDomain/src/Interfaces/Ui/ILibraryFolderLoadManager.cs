/*
 * Declares async loading of library folders: root folders by type, folders from settings, one
 * folder found by Oid in the tree, a folder's path, and a refresh. GetFolderTypes is synchronous
 * and narrows a folder type filter for a given module.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Ui;

public interface ILibraryFolderLoadManager
{
  Task<string> GetFolderPathAsync(LibraryFolder folder);
  Task<LibraryFolder> FindFolderInTreeAsync(
        Guid folderOid,
        CancellationToken ct
  );

  Task<IList<LibraryFolder>> GetRootFoldersByTypeAsync(
     IReadOnlyCollection<FolderType> folderTypes,
     CancellationToken token
  );
  Task RefreshFoldersAsync(
     CancellationToken token
  );
  List<FolderType> GetFolderTypes(
     IReadOnlyCollection<FolderType> folderTypeFilter, 
     ColibriModule colibriModule
  );

  Task<IList<LibraryFolder>> LoadFoldersFromSettingsAsync(
     IReadOnlyCollection<FolderType> folderTypes,
     CancellationToken cancellationToken
  );
}

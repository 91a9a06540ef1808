/*
 * Extends the generic folder repository with a wide set of folder queries. These cover filtered
 * lists and counts, lookups by one or several folder types, single folders by oid, folder trees
 * limited by depth, and queries that filter by the caller's user groups. Results come back as
 * Folder entities or as the FolderSlim, FolderTreeNodeWithUserGroups, LibraryFolder and
 * IPreviewFolder shapes, so callers pick the method by the shape they need.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IFolderRepository : IRepository<Folder>
{
  Task<IList<Folder>> GetByFilterAsync(FolderFilterSet filterSet, CancellationToken cancellationToken);
  IList<Folder> GetByFilter(FolderFilterSet filterSet, CancellationToken cancellationToken);
  /// <summary>
  /// This overload takes a collection of folder types, and the overload further down takes a single
  /// type.
  /// </summary>
  Task<IList<Folder>> GetAllFoldersByTypeAsync(IReadOnlyCollection<FolderType> folderTypes, CancellationToken cancellationToken);
  Task<FolderSlim> GetSingleSlimAsync(Guid oid, CancellationToken ct);
  /// <summary>
  /// Takes a root oid and a number of levels. Unlike the preview queries below, it has no user
  /// group parameter, which matches its name's statement that no group access check is made.
  /// </summary>
  Task<FolderTreeNodeWithUserGroups> GetFolderTreeWithUserGroupsButWithoutGroupAccessCheckAsync(Guid oid, int numLevels, CancellationToken ct);
  /// <summary>
  /// Takes several parent oids at once. The excludeCustomProperties flag is shared with the
  /// root-children and child-folder library queries.
  /// </summary>
  Task<IList<LibraryFolder>> GetByParentLibraryFolderOidAsync(ICollection<Guid> parentFolderOids, bool excludeCustomProperties, CancellationToken ct);
  Task<IList<LibraryFolder>> GetRootLibraryFolderChildrenAsync(IReadOnlyCollection<FolderType> folderTypes, bool excludeCustomProperties, CancellationToken ct);
  Task<IList<LibraryFolder>> GetAllLibraryFoldersAsync(IReadOnlyCollection<FolderType> folderTypes, CancellationToken ct);
  /// <summary>
  /// Takes the same arguments and returns the same type as GetAllLibraryFoldersAsync, so the two
  /// differ only in how the implementation arranges the result.
  /// </summary>
  Task<IList<LibraryFolder>> GetAllLibraryFoldersFlatAsync(IReadOnlyCollection<FolderType> folderTypes, CancellationToken ct);
  Task<LibraryFolder> GetSingleLibraryFolderAsync(Guid oid, CancellationToken ct);
  /// <summary>
  /// The oid parameter is a list, so several folders, each with its children down to the given
  /// depth, can be requested in one call.
  /// </summary>
  Task<IList<LibraryFolder>> GetLibraryFolderWithChildFoldersAsync(IList<Guid> oid, int depth, bool excludeCustomProperties, CancellationToken cancellationToken);
  Task<IList<Folder>> GetAllFoldersByTypeAsync(FolderType folderType, CancellationToken cancellationToken);
  /// <summary>
  /// These two preview queries take the caller's user group set. This one returns the top-level
  /// folders of one type, and the next returns the children of a given parent.
  /// </summary>
  Task<IList<IPreviewFolder>> GetOnlyTopLevelFoldersAsync(ISet<Guid> userGroups, FolderType folderType, CancellationToken ct);
  Task<IList<IPreviewFolder>> GetChildFoldersAsync(ISet<Guid> userGroups, Guid parentFolderOid, CancellationToken ct);
  Task<int> CountAsync(FolderFilterSet filterSet, CancellationToken cancellationToken);
  int Count(FolderFilterSet filterSet, CancellationToken cancellationToken);
}

/*
 * Declares asynchronous folder path lookups that return a string, keyed either by a LibraryFolder
 * or by a FolderPathCacheKey.
 */
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Services;

public interface IFolderPathCache
{
    Task<string> GetFolderPathAsync(LibraryFolder libraryFolder, CancellationToken ct);

    Task<string> GetFolderPathAsync(FolderPathCacheKey folderPathCacheKey, CancellationToken ct);
}

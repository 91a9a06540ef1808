/*
 * Returns a folder tree as LibraryFolder items and lets callers request a reload. Both operations
 * are asynchronous and cancellable.
 */
using Selratia.Domain.DbModelFragments.Folder;

namespace Selratia.Domain.Interfaces.Services;

public interface IAccessibleFoldersCache
{
    Task<IReadOnlyCollection<LibraryFolder>> GetFolderTreeAsync(CancellationToken ct);
    Task RefreshFoldersAsync(CancellationToken ct);
}

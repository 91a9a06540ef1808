/*
 * Empty keeper type holding the per-user folder tree entries and their timestamps.
 */
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Cache;

public class AccessibleFoldersCacheKeeper : CacheKeeper<string, IReadOnlyCollection<LibraryFolder>>, IAccessibleFoldersCacheKeeper
{
}

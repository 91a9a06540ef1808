/*
 * Storage for FolderPathCache keyed by FolderPathCacheKey; adds nothing to CacheKeeper.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;

namespace Selratia.Services.Cache;

public class FolderPathCacheKeeper : CacheKeeper<FolderPathCacheKey, string>, IFolderPathCacheKeeper
{
}

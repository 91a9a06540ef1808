namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IFolderPathCache.
/// </summary>
public interface IFolderPathCacheKeeper
{
}

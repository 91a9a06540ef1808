namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IAccessibleFoldersCache.
/// </summary>
public interface IAccessibleFoldersCacheKeeper
{
}

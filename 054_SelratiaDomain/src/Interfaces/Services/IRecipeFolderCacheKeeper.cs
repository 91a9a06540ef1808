namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IRecipeFolderPathCache.
/// </summary>
public interface IRecipeFolderCacheKeeper
{
}

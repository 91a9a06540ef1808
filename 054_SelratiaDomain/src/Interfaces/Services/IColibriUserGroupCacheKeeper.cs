namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IColibriUserGroupCache.
/// </summary>
public interface IColibriUserGroupCacheKeeper
{
}

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IOldPropertyTypeUserGroupCache.
/// </summary>
public interface IOldPropertyTypeUserGroupCacheKeeper
{
}

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IOldPropertyTypeEnumerationUserGroupCache.
/// </summary>
public interface IOldPropertyTypeEnumerationUserGroupCacheKeeper
{
}

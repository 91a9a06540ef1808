namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IOldPropertyTypeByIdCache.
/// </summary>
public interface IOldPropertyTypeByIdCacheKeeper
{
}

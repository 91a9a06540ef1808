namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IOldPropertyTypeCache.
/// </summary>
public interface IOldPropertyTypeCacheKeeper
{
}

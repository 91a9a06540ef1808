namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IOldPropertyTypeByTableCache.
/// </summary>
public interface IOldPropertyTypeByTableCacheKeeper
{
}

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IColibriStatusCache.
/// </summary>
public interface IColibriStatusCacheKeeper
{
}

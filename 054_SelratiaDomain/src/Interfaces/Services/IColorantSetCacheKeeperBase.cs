namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of a colorant set cache; each colorant set cache has its own keeper.
/// </summary>
public interface IColorantSetCacheKeeperBase
{
}

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of ISpectrumConditionCache.
/// </summary>
public interface ISpectrumConditionCacheKeeper
{
}

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IColorantSetPreviewCache.
/// </summary>
public interface IColorantSetPreviewCacheKeeper
{
}

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IPropertyTypeCache.
/// </summary>
public interface IPropertyTypeCacheKeeper
{
}

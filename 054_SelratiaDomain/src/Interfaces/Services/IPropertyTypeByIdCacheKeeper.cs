namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IPropertyTypeByIdCache.
/// </summary>
public interface IPropertyTypeByIdCacheKeeper
{
}

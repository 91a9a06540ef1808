namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Storage of IPropertyTypeByTableCache.
/// </summary>
public interface IPropertyTypeByTableCacheKeeper
{
}

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Marks a cache keeper, the storage a cache of the service layer holds its entries in.
/// </summary>
public interface ICacheKeeper
{
}

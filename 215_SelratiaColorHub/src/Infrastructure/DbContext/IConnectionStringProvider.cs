
namespace Selratia.ColorHub.Infrastructure.DbContext;

/// <summary>
/// Interface defining methods for connecting to POSs on the same SQL Server.
/// </summary>
public interface IConnectionStringProvider
{
    /// <summary>
    /// Gets the connection string to a specific POS.
    /// </summary>
    Task<string> GetPosConnectionString(string platformId);
}

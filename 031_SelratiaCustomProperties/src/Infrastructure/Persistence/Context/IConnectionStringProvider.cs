using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Selratia.CustomProperties.Infrastructure.Persistence.Tests")]

namespace Selratia.CustomProperties.Infrastructure.Persistence.Context;

/// <summary>
/// Provides database connection strings for CustomProperties data access.
/// </summary>
public interface IConnectionStringProvider
{
    /// <summary>
    /// Gets the connection string used to access the CustomProperties database.
    /// </summary>
    /// <param name="ct">A cancellation token to cancel the operation.</param>
    /// <returns>The connection string required to connect to the CustomProperties database.</returns>
    Task<string> GetConnectionStringAsync(CancellationToken ct = default);
}

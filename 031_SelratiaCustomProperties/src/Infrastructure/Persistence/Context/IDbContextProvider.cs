using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Selratia.CustomProperties.Infrastructure.Persistence.Tests")]

namespace Selratia.CustomProperties.Infrastructure.Persistence.Context;

/// <summary>
/// Creates and opens EF Core CustomProperties contexts using the active connection string.
/// </summary>
public interface IDbContextProvider
{
    /// <summary>
    /// Creates a new configured and opened CustomProperties context.
    /// </summary>
    /// <param name="ct">A cancellation token to cancel the operation.</param>
    /// <returns>A new CustomProperties database context ready for use.</returns>
    Task<CustomPropertiesDbContext> CreateAsync(CancellationToken ct = default);
}

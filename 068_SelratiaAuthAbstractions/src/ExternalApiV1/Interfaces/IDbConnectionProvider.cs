/*
 * Returns the database connection string through an awaitable call that accepts an optional
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Auth.Abstractions.ExternalApiV1.Interfaces
{
    public interface IDbConnectionProvider
    {
        Task<string> GetConnectionStringAsync(CancellationToken ct = default);
    }
}

/*
 * Adds, reads, refreshes and deletes sessions asynchronously. Reads and refreshes return a
 * nullable session, and FindSessionAndRefreshAsync does both steps in one call.
 */
using Selratia.Auth.Entities.Session;

namespace Selratia.Auth.Adapters.Facades;

public interface ISessionHandler
{
    Task AddSessionAsync(
        ISelratiaSession selratiaSession);

    Task<ISelratiaSession?> GetSessionAsync(
        string sessionId);

    Task<ISelratiaSession?> RefreshSessionAsync(
        ISelratiaSession selratiaSession);

    Task DeleteSessionAsync(string sessionId);

    Task<ISelratiaSession?> FindSessionAndRefreshAsync(
        string sessionId);
}

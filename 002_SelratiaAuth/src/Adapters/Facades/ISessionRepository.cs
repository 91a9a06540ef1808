/*
 * Persists sessions by id with add-or-update, fetch and delete; fetch and delete return nullable
 * sessions.
 */
using Selratia.Auth.Entities.Session;

namespace Selratia.Auth.Adapters.Facades;

public interface ISessionRepository
{
    Task AddOrUpdateAsync(ISelratiaSession selratiaSession);

    Task<ISelratiaSession?> GetAsync(string sessionId);

    Task<ISelratiaSession?> DeleteAsync(string sessionId);
}

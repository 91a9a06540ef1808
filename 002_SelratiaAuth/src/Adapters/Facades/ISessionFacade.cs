/*
 * Creates, looks up and stops sessions by string id; a lookup may return null.
 */
using Selratia.Auth.Entities.Session;

namespace Selratia.Auth.Adapters.Facades;

public interface ISessionFacade
{
    Task<ISelratiaSession> CreateAndAddSessionAsync(CancellationToken ct = default);
    Task<ISelratiaSession?> FindSessionAsync(string sessionId);
    Task StopSessionAsync(string sessionId);
}

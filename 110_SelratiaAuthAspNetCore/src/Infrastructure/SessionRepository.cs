/*
 * Keeps sessions in memory, keyed by session id. The dictionary is static, so every repository
 * instance shares the same sessions for the life of the process. Nothing shown here expires them.
 */
using System.Collections.Concurrent;

using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.Entities.Session;
using Microsoft.Extensions.Logging;

namespace Selratia.Auth.AspNetCore.Infrastructure;

public class SessionRepository : ISessionRepository
{
    private static readonly ConcurrentDictionary<string, ISelratiaSession> Dictionary = new();

    private readonly ILogger<ISessionRepository> logger;

    public SessionRepository(ILogger<ISessionRepository> logger)
    {
        this.logger = logger;
    }

    public Task AddOrUpdateAsync(ISelratiaSession selratiaSession)
    {
        // Adding a session whose id already exists replaces the stored one.
        Dictionary.AddOrUpdate(selratiaSession.Id, selratiaSession, (_, _) => selratiaSession);
        return Task.CompletedTask;
    }

    public virtual Task<ISelratiaSession?> GetAsync(string sessionId)
    {
        logger.LogTrace("check session ID");

        // An unknown id yields null.
        var session = Dictionary.GetValueOrDefault(sessionId);

        return Task.FromResult(session);
    }

    public Task<ISelratiaSession?> DeleteAsync(string sessionId)
    {
        ISelratiaSession? session = null;
        // Returns the removed session, or null when the id was not present.
        var result = Dictionary.TryRemove(sessionId, out session) ? session : null;
        return Task.FromResult(result);
    }
}

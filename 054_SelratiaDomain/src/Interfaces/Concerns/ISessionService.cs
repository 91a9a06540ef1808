namespace Selratia.Domain.Interfaces.Concerns;

/// <summary>
/// Scope session service.
/// </summary>
public interface ISessionService
{
    /// <summary>
    /// Create new session for current user.
    /// </summary>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>String session.</returns>
    Task<string> CreateSessionAsync(CancellationToken ct = default);
}

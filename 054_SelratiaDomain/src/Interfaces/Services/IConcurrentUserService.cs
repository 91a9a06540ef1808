/*
 * Declares session tracking by user name: adding, force-adding, validating and removing sessions,
 * invalidating sessions per user, and a settable concurrent-login switch.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IConcurrentUserService
{
    void RemoveSession(string sessionId);
    void InvalidateSessions(string userName);
    bool AddSession(string userName, string sessionId = null);
    bool ValidateSession(string sessionId, string userName);
    bool ForceAddSession(string userName, string sessionId = null);
    bool ConcurrentLoginAllowed { get; set; }
}

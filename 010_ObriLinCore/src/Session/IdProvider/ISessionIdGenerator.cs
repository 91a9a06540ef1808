/*
 * Declares one method that returns a new session id as a string.
 */
namespace ObriLin.Core.Session.IdProvider
{
    public interface ISessionIdGenerator
    {
        string CreateUniqueSessionId();
    }
}

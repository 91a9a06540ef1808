/*
 * Produces a new session id string on each call to Create.
 */
namespace Selratia.Auth.Adapters.Facades;

public interface ISessionIdFactory
{
    string Create();
}

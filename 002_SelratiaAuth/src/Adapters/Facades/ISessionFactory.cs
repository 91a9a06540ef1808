/*
 * Builds a session from a principal and a platform id, and derives an updated session from an
 * existing one.
 */
using Selratia.Auth.Entities.Session;
using System.Security.Principal;

namespace Selratia.Auth.Adapters.Facades;

public interface ISessionFactory
{
    ISelratiaSession Create(
        IPrincipal principal,
        string platformId);

    ISelratiaSession CreateUpdated(ISelratiaSession selratiaSession);
}

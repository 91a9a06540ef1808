/*
 * A session's id, owning principal, creation time and platform id.
 */
using System.Security.Principal;

namespace Selratia.Auth.Entities.Session;

public interface ISelratiaSession
{
    string Id { get; }
    IPrincipal Principal { get; }
    DateTime CreationDate { get; }
    string PlatformId { get; }
}

/*
 * Immutable session record holding an id, a principal, a creation time and a platform id. It
 * implements ISelratiaSession.
 */
using System;
using System.Security.Principal;

namespace Selratia.Auth.Entities.Session;

public class ColibriSession : ISelratiaSession
{
    /// <summary>
    /// The constructor is internal, so only code in this assembly can create sessions.
    /// </summary>
    internal ColibriSession(string id, IPrincipal principal, DateTime creationDate, string platformId)
    {
        Id = id;
        Principal = principal;
        CreationDate = creationDate;
        PlatformId = platformId;
    }

    public string Id { get; }
    public IPrincipal Principal { get; }
    public DateTime CreationDate { get; }
    public string PlatformId { get; }
}

/*
 * Exposes a ClaimsPrincipal through one read-only property for implementing types.
 */
using System.Security.Claims;

namespace Selratia.Auth.Abstractions.InternalApiV1.Interfaces
{
    public interface IColibriAuthorityDto
    {
        public ClaimsPrincipal Principal { get; }
    }
}

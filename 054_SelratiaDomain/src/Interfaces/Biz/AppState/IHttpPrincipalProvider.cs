/*
 * Yields a ClaimsPrincipal on demand through a method call rather than a stored property.
 */
using System.Security.Claims;

namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface IHttpPrincipalProvider
{
    ClaimsPrincipal GetClaimsPrincipal();
}

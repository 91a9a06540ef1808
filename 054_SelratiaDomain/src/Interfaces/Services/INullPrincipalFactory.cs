/*
 * Creates the ClaimsPrincipal that the code uses as its null principal.
 */
using System.Security.Claims;

namespace Selratia.Domain.Interfaces.Services;

public interface INullPrincipalFactory
{
    ClaimsPrincipal CreateNullPrincipal();
}

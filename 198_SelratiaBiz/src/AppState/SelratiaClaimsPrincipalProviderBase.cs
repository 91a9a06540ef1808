/*
 * Maps an abstract ClaimsPrincipal property onto the get and set principal methods of two
 * interfaces, and each subclass decides where the principal is actually stored.
 */
using System.Security.Claims;
using System.Security.Principal;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Biz.AppState;

public abstract class SelratiaClaimsPrincipalProviderBase : IColibriClaimsPrincipalProvider, IColibriPrincipalProvider
{
    public abstract ClaimsPrincipal ClaimsPrincipal { get; set; }

    public IPrincipal GetClaimsPrincipal()
    {
        return ClaimsPrincipal;
    }

    public void SetClaimsPrincipal(IPrincipal principal)
    {
        // An IPrincipal that is not a ClaimsPrincipal fails the as-cast, so null is stored and the
        // next get returns null.
        ClaimsPrincipal = principal as ClaimsPrincipal;
    }
}

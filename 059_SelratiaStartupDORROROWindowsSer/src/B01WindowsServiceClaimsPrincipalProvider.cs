/*
 * Keeps one ClaimsPrincipal in a field that both the property and the get/set methods read and
 * write, so either interface sees the same value.
 */
using System.Security.Claims;
using System.Security.Principal;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Startup.DORRORO.WindowsService;

internal class B01WindowsServiceClaimsPrincipalProvider : IColibriClaimsPrincipalProvider, IColibriPrincipalProvider
{
    private ClaimsPrincipal? claimsPrincipal;

    public ClaimsPrincipal? ClaimsPrincipal
    {
        get => claimsPrincipal;
        set => claimsPrincipal = value;
    }

   

    public IPrincipal? GetClaimsPrincipal()
    {
        return claimsPrincipal;
    }

    public void SetClaimsPrincipal(IPrincipal? principal)
    {
        // A principal of any other type is stored as null.
        claimsPrincipal = principal as ClaimsPrincipal;
    }
}

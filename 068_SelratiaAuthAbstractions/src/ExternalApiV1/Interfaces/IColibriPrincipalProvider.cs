/*
 * Stores and returns the current principal; although the getter is named for claims principals,
 * both directions use the broader IPrincipal type.
 */
using System.Security.Claims;
using System.Security.Principal;

namespace Selratia.Auth.Abstractions.ExternalApiV1.Interfaces
{
    public interface IColibriPrincipalProvider
    {
        IPrincipal GetClaimsPrincipal();
        void SetClaimsPrincipal(IPrincipal principal);
    }
}

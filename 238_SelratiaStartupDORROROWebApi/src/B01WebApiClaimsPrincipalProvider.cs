using System.Security.Claims;
using Selratia.Biz.AppState;

namespace Selratia.Startup.DORRORO.WebApi;

/// <summary>
/// Holds the principal of the DORRORO user that the web API logs in, one for the whole process.
/// </summary>
public class B01WebApiClaimsPrincipalProvider : SelratiaClaimsPrincipalProviderBase
{
    public override ClaimsPrincipal ClaimsPrincipal { get; set; }
}

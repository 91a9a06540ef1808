using System.Security.Claims;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// SAML2 service from Colibri Richclient & Colibri LibraryBackend
/// </summary>
public interface IColibriSamlService : ISamlService
{
    /// <summary>
    /// Gets any user information for client authentication
    /// this is the call to ColibriRichClient ... Small impact on launch time.
    /// Second call to base is cached
    /// CAUTION: Certificate is 'string readonly' and will be refreshed with each GetPrincipalFromSamlResponse call
    /// </summary>
    ClaimsPrincipal GetPrincipalFromSamlResponse(
        string samlResponse,
        string certificate,
        string groupsAttribute,
        string nameAttribute,
        bool ignoreConditions,
        TimeSpan?
            clockSkew,
        CancellationToken cancellationToken = default);
}

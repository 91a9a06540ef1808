/*
 * Turns a SAML response into a ClaimsPrincipal and exposes the inherited SAML request-URL builders
 * through ISamlService. GetPrincipalFromSamlResponse first reads user name and groups via the
 * inherited ExtractUserNameAndGroupsFromSamlResponse. CreatePrincipal then maps those group names
 * to database group IDs and loads the user's feature codes through the authentication service.
 * Finally it builds the identity with a factory resolved from the DI container. A failed
 * extraction or an empty group mapping yields null rather than an exception.
 */
using System.Security.Claims;
using System.Security.Principal;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Adapters.Facades;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.Legacy.Auth;

public class SamlService : SamlFacade, IColibriSamlService, ISamlService
{
    private readonly IColibriLoggerSingleton log;
    private readonly IAuthenticationService authenticationService;

    public SamlService(
        IColibriLoggerSingleton log,
        IAuthenticationService authenticationService)
        : base(log)
    {
        this.log = log;
        this.authenticationService = authenticationService;
    }

    /// <summary>
    /// Explicit implementations let the ISamlService contract be met by the URL builders inherited
    /// from SamlFacade.
    /// </summary>
    string ISamlService.GetSamlAuthnRequestUrl(string idpUrl, string issuer, string serviceUrl, string? relayState, bool? forceAuthn)
    {
        return GetSamlAuthnRequestUrl(idpUrl, issuer, serviceUrl, relayState, forceAuthn);
    }

    string ISamlService.GetSamlLogoutRequestUrl(string idpUrl, string issuer, string serviceUrl, string nameId)
    {
        return GetSamlLogoutRequestUrl(idpUrl, issuer, serviceUrl, nameId);
    }

    public ClaimsPrincipal? GetPrincipalFromSamlResponse(
        string samlResponse,
        string certificate,
        string? groupsAttribute,
        string? nameAttribute,
        bool ignoreConditions,
        TimeSpan? clockSkew,
        CancellationToken cancellationToken = default)
    {
        // The signing certificate, ignoreConditions and clockSkew are passed straight to the
        // inherited extraction, which decides acceptance.
        if (!ExtractUserNameAndGroupsFromSamlResponse(samlResponse, certificate, groupsAttribute, nameAttribute, ignoreConditions, clockSkew, out var userName, out var groups))
        {
            log.Debug("Could not extract principal from saml response");
            return null;
        }

        return CreatePrincipal(cancellationToken, groups, userName);
    }

    private ClaimsPrincipal? CreatePrincipal(CancellationToken cancellationToken, ISet<string> groups, string userName)
    {
        var groupIdsWithName = authenticationService.GetUserGroupIDs(groups, cancellationToken);
        // A user whose asserted groups match none in the database gets no principal, even when the
        // SAML response itself was accepted.
        if (groupIdsWithName.Count <= 0)
        {
            log.Warn("No user groups found on database for mapping - no principal created.");
            return null;
        }

        IDictionary<Guid, string> extraGroupInfo = new Dictionary<Guid, string>();

        ISet<string> features = authenticationService.GetAuthentication(userName, groupIdsWithName, extraGroupInfo, cancellationToken);
       
        // The identity is marked built-in with an empty email and no extra group tuples; feature
        // codes come from GetAuthentication above.
        return new ClaimsPrincipal(
            DiContainer.CreateScoped<IClaimsIdentityFactory>().CreateClaimsIdentity(
                userName, //loginname
                "", // Email
                groupIdsWithName, // Group ids
                features, // featurecodes
                null, // loginObjectId 
                true, // isBuiltin
                new List<Tuple<IDictionary<Guid, string>, string>>(),
                "",
                "",
                null));
    }
}

/*
 * Builds SAML login and logout requests and reads SAML responses. Request builders return either a
 * bare URL string or a SamlRequestDto with id, URL and force flag. Response readers take the
 * response text, a certificate, the attribute names for user name and groups, a flag to ignore
 * conditions and an optional clock skew.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using System;
using System.Collections.Generic;

namespace Selratia.Auth.Abstractions.InternalApiV1.Interfaces
{
    public interface ISamlService
    {
        /// <summary>
        /// Marked obsolete, so each use raises a build warning; GetSamlAuthnRequest also returns
        /// the request id that a response's InResponseTo can be matched against.
        /// </summary>
        [Obsolete("Please use method 'GetSamlAuthnRequest' instead.")]
        string GetSamlAuthnRequestUrl(string idpUrl, string issuer, string serviceUrl, string relayState,
            bool? forceAuthn);

        SamlRequestDto GetSamlAuthnRequest(string idpUrl, string issuer, string serviceUrl, string relayState,
            bool? forceAuthn);

        string GetSamlLogoutRequestUrl(string idpUrl, string issuer, string serviceUrl, string nameId);

        SamlRequestDto GetSamlLogoutRequest(string idpUrl, string issuer, string serviceUrl, string nameId);

        string GetUserNameFromSamlResponse(string samlResponse, string certificate, string nameAttribute,
            bool ignoreConditions, TimeSpan? clockSkew);

        /// <summary>
        /// Returns a bool and passes user name and groups out through out parameters;
        /// ExtractFromSamlResponse instead returns a SamlResponseDto, which also carries the
        /// response id and InResponseTo.
        /// </summary>
        bool ExtractUserNameAndGroupsFromSamlResponse(string samlResponse, string certificate, string groupsAttribute,
            string nameAttribute, bool ignoreConditions, TimeSpan? clockSkew, out string userName,
            out ISet<string> groups);

        SamlResponseDto ExtractFromSamlResponse(string samlResponse, string certificate, string groupsAttribute,
            string nameAttribute, bool ignoreConditions, TimeSpan? clockSkew);
    }
}

/*
 * Turns JWT strings back into claims principals. ReadJwtToken validates signature, issuer and
 * audience against verification options, maps short JWT claim names to long .NET claim types, and
 * expands the permission bit-vector claim into role claims. Those role claims are limited to what
 * the current license grants. The async variant first loads the options for a platform.
 * ReadJwtTokenWithoutValidation runs the same mapping and expansion on a token that is only
 * parsed. ToJson and TryGetKid only parse the token, to print its header and payload or to pick
 * out its kid header.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Framework.Architecture;
using Selratia.Framework.MicrosoftDependencyInjection;
using Selratia.Licensing.Abstractions;
using Selratia.Permissions;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json.Linq;

namespace Selratia.Auth.Adapters.Facades
{
    public class JwtTokenReader : IJwtTokenReader
    {
        private readonly IJwtOptionsProvider _jwtOptionsProvider;

        /// <summary>
        /// Supplies the permission Ids the license allows; it is queried each time a principal with
        /// a vector claim is built.
        /// </summary>
        private readonly ILicenseManager _licenseManager;
        private readonly ILogger<JwtTokenReader> _logger;

        public JwtTokenReader(IJwtOptionsProvider jwtOptionsProvider, ILicenseManager licenseManager, ILogger<JwtTokenReader> logger)
        {
            _jwtOptionsProvider = jwtOptionsProvider;
            _licenseManager = licenseManager;
            _logger = logger;
        }

        public async Task<ClaimsPrincipal> ReadJwtTokenAsync(string jwtToken, string? platform, bool forceLoad, CancellationToken ct = default)
        {
            JwtVerificationOptionsDto jwtVerificationOptionsDto = await _jwtOptionsProvider.GetJwtVerificationOptionsDtoAsync(platform, forceLoad, ct);
            return ReadJwtToken(jwtToken, jwtVerificationOptionsDto);
        }

        public ClaimsPrincipal ReadJwtToken(string jwtToken, JwtVerificationOptionsDto jwtVerificationOptions)
        {
            Check.ArgumentStringIsNotNullOrEmpty(jwtToken, nameof(jwtToken), nameof(ReadJwtToken));
            ArgumentNullException.ThrowIfNull(jwtVerificationOptions);

            // ValidateToken throws on a token that fails its checks, so mapping and permission
            // expansion only run on a principal that passed validation.
            var rawPrincipal = ValidateJwtToken(jwtToken, jwtVerificationOptions);
            var mappedPrincipal = MapShortToLongClaims(rawPrincipal);
            return CreatePrincipalWithPermissions(mappedPrincipal);
        }

        public ClaimsPrincipal ReadJwtTokenWithoutValidation(string jwtToken)
        {
            Check.ArgumentStringIsNotNullOrEmpty(jwtToken, nameof(jwtToken), nameof(ReadJwtTokenWithoutValidation));

            // ReadJwtToken only parses, with no signature, issuer, audience or expiry check, so
            // the claims are taken as written.
            var handler = new JwtSecurityTokenHandler();
            var token = handler.ReadJwtToken(jwtToken);
            var principal = new ClaimsPrincipal(new ClaimsIdentity(token.Claims));
            var mappedPrincipal = MapShortToLongClaims(principal);
            return CreatePrincipalWithPermissions(mappedPrincipal);
        }

        private static ClaimsPrincipal ValidateJwtToken(string jwtToken, JwtVerificationOptionsDto jwtVerificationOptions)
        {
            Check.ArgumentStringIsNotNullOrWhiteSpace(jwtToken, nameof(jwtToken), nameof(ValidateJwtToken));
            Check.ArgumentNullCheck(jwtVerificationOptions, nameof(jwtVerificationOptions), nameof(ValidateJwtToken));

            // Issuer and audience must each match the one configured value, while every configured
            // key is offered, so a token signed with any one of them can pass.
            var validationParameters = new TokenValidationParameters
            {
                ValidIssuer = jwtVerificationOptions.ValidIssuer,
                ValidAudience = jwtVerificationOptions.ValidAudience,
                ValidateIssuer = true,
                ValidateAudience = true,
                IssuerSigningKeys = jwtVerificationOptions.Keys.Select(x => new SymmetricSecurityKey(x.Key) { KeyId = x.KeyId }).ToList(),
            };

            var jwtSecurityTokenHandler = new JwtSecurityTokenHandler();
            // The validated token itself is discarded through out _; only the principal is used.
            return jwtSecurityTokenHandler.ValidateToken(jwtToken, validationParameters, out _);
        }

        private static ClaimsPrincipal MapShortToLongClaims(ClaimsPrincipal principal)
        {
            Check.ArgumentNullCheck(principal, nameof(principal), nameof(MapShortToLongClaims));

            var claimsList = new List<Claim>();
            // Every claim is kept in order and only its type may change. Its issuer and properties
            // are not carried over, since MapClaim builds a bare Claim from type and value.
            foreach (var toMap in principal.Claims)
            {
                var mappedClaim = MapClaim(toMap);
                claimsList.Add(mappedClaim);
            }

            return new ClaimsPrincipal(new ClaimsIdentity(claimsList));
        }

        private static Claim MapClaim(Claim toMap)
        {
            Check.ArgumentNullCheck(toMap, nameof(toMap), nameof(MapClaim));

            var claimType = string.Empty;

            // A type that is already a long name, a value in the map, is kept as is; a short name
            // that is a key is swapped for its long form. A type in neither leaves claimType empty
            // for the fallback below.
            if (JwtSecurityTokenHandler.DefaultInboundClaimTypeMap.Any(k => k.Value == toMap.Type))
            {
                claimType = toMap.Type;
            }
            else if (JwtSecurityTokenHandler.DefaultInboundClaimTypeMap.ContainsKey(toMap.Type))
            {
                claimType = JwtSecurityTokenHandler.DefaultInboundClaimTypeMap[toMap.Type];
            }

            // Types the map does not know, such as the permission vector claim, keep their own
            // type.
            if (string.IsNullOrEmpty(claimType))
            {
                claimType = toMap.Type;
            }

            return new Claim(claimType, toMap.Value);
        }

        /// <summary>
        /// Creates a claims principal and include the permissions inside.
        /// </summary>
        /// <param name="rawPrincipal">Original principal from jwt token</param>
        /// <returns>A new principal with the permissions transformed into claims</returns>
        private ClaimsPrincipal CreatePrincipalWithPermissions(ClaimsPrincipal rawPrincipal)
        {
            Check.ArgumentNullCheck(rawPrincipal, nameof(rawPrincipal), nameof(CreatePrincipalWithPermissions));

            // If several vector claims exist, only the first is expanded.
            var permissionVectorClaim = rawPrincipal.Claims.FirstOrDefault(c => c.Type == "http://cyvavo.com/claims/permissionbitvector");

            var outputList = new List<Claim>();
            if (permissionVectorClaim?.Value is not null)
            {
                var permissionsFromVector = Permission.GetPermissionsFromVector(permissionVectorClaim.Value);
                var permissionsInLicense = _licenseManager.GetLicensePermissions();

                // A permission survives only if its Id appears in the license list, ignoring case;
                // a vector granting A and B with license list {a} yields just A.
                var permissionsInLicenseFromVector = permissionsFromVector.Where(p => permissionsInLicense.Contains(p.Id, StringComparer.OrdinalIgnoreCase)).ToList();

                // Each surviving permission becomes a ClaimTypes.Role claim carrying its Id,
                // placed ahead of the remaining claims.
                outputList.AddRange(permissionsInLicenseFromVector.Select(p => new Claim(ClaimTypes.Role, p.Id)));
            }

            // add old claims but not "permissionbitvector" because we dont need that anymore
            outputList.AddRange(rawPrincipal.Claims.Where(c => c.Type != "http://cyvavo.com/claims/permissionbitvector"));

            // Role claims that were already in the token stay alongside the ones expanded from the
            // vector, since only the vector claim is filtered out.
            return new ClaimsPrincipal(new ClaimsIdentity(outputList));
        }

        public string ToJson(string jwtInput)
        {
            var handler = new JwtSecurityTokenHandler();
            // Unparseable input raises a plain Exception here, unlike TryGetKid, which reports it
            // through its return value.
            if (!handler.CanReadToken(jwtInput))
            {
                throw new Exception("The token doesn't seem to be in a proper JWT format.");
            }

            var jwtToken = handler.ReadJwtToken(jwtInput);

            var headers = jwtToken.Header;
            // The loop leaves a trailing comma before the closing brace, which Newtonsoft's
            // JToken.Parse accepts. Every value is written as a JSON string, and Parse then
            // pretty-prints the result.
            var jwtHeader = $"{{";
            foreach (var h in headers)
            {
                jwtHeader += $@"""{h.Key}"":""{h.Value}"",";
            }
            jwtHeader += $"}}";

            var tokenString = $"Header:\r\n{JToken.Parse(jwtHeader)}";

            var claims = jwtToken.Claims;
            var jwtPayload = $@"{{";
            foreach (var c in claims)
            {
                jwtPayload += $@"""{c.Type}"":""{c.Value}"",";
            }
            jwtPayload += $"}}";
            tokenString += $"\r\nPayload:\r\n{JToken.Parse(jwtPayload)}";

            return tokenString;
        }

        public bool TryGetKid(string jwtInput, out string? kid)
        {
            var handler = new JwtSecurityTokenHandler();
            if (!handler.CanReadToken(jwtInput))
            {
                _logger.LogDebug("The token doesn't seem to be in a proper JWT format.");
                // Unreadable input sets kid to an empty string, while a readable token without a
                // kid header sets it to null; both return false.
                kid = "";
                return false;
            }

            var jwtToken = handler.ReadJwtToken(jwtInput);
            var headers = jwtToken.Header;
            foreach (var h in headers)
            {
                if(h.Key == "kid")
                {
                    // The header value is turned into text with ToString, so a non-string kid
                    // comes back in its string form.
                    kid = h.Value.ToString();
                    return true;
                }
            }

            kid = null;
            return false;
        }
    }
}

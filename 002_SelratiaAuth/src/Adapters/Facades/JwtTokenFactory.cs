/*
 * Builds signed JWT strings from a claims principal. The async entry point loads JWT options for a
 * platform and passes them to the synchronous overload. That overload takes the principal's single
 * identity and replaces its role claims with one permission bit-vector claim. It then rejects
 * claim values that look like connection strings or passwords, and signs with a symmetric key from
 * the options. Algorithm, digest and lifetime fall back to defaults where they are unset.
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
using Selratia.Permissions;
using Microsoft.IdentityModel.Tokens;

namespace Selratia.Auth.Adapters.Facades
{
    public class JwtTokenFactory : IJwtTokenFactory
    {
        private readonly IJwtOptionsProvider _jwtOptionsProvider;

        public JwtTokenFactory(IJwtOptionsProvider jwtOptionsProvider)
        {
            _jwtOptionsProvider = jwtOptionsProvider;
        }

        public async Task<string> CreateTokenAsync(ClaimsPrincipal claimsPrincipal, string? platform, bool forceLoad, CancellationToken ct = default)
        {
            // platform and forceLoad go straight to the provider, which decides which options come
            // back.
            JwtOptionsDto jwtOptions = await _jwtOptionsProvider.GetJwtOptionsAsync(platform, forceLoad, ct);
            return CreateToken(claimsPrincipal, jwtOptions);
        }

        public string CreateToken(ClaimsPrincipal claimsPrincipal, JwtOptionsDto jwtOptions)
        {
            ArgumentNullException.ThrowIfNull(claimsPrincipal);
            ArgumentNullException.ThrowIfNull(jwtOptions);

            // SingleOrDefault throws if the principal carries more than one identity and yields
            // null if it has none, which the helper's null check then rejects.
            var claimsIdentity = CreateClaimsIdentityWithPermissionBitVector(claimsPrincipal.Identities.SingleOrDefault());
            return CreateToken(claimsIdentity, jwtOptions);
        }

        private static ClaimsIdentity CreateClaimsIdentityWithPermissionBitVector(ClaimsIdentity claimsIdentity)
        {
            Check.ArgumentNullCheck(claimsIdentity, nameof(claimsIdentity), nameof(CreateClaimsIdentityWithPermissionBitVector));

            var newClaims = new List<Claim>();
            // Each role claim value is looked up as a permission item and unknown names give null
            // and are dropped. The Oids of the rest are packed into one vector string; for
            // example, two known roles and one unknown build the vector from two Oids.
            var permissionBitVector = Permission.GetPermissionVector(claimsIdentity.Claims
                .Where(c => c.Type == ClaimTypes.Role)
                .Select(c => Permission.GetPermissionItem(c.Value))
                .Where(i => i != null)
                .Select(p => p!.Oid)
                .ToList()
                .Select(c => c)
                .ToList());

            // add permission bit vector
            var permissionClaim = new Claim("http://cyvavo.com/claims/permissionbitvector", permissionBitVector!);

            // add old claims but not ClaimTypes.Role because we don't want that in the token
            newClaims.AddRange(claimsIdentity.Claims.Where(c => c.Type != ClaimTypes.Role));
            // The vector claim goes last, after every non-role claim of the original identity.
            newClaims.Add(permissionClaim);

            return new ClaimsIdentity(newClaims);
        }

        private static string CreateToken(ClaimsIdentity claimsIdentity, JwtOptionsDto jwtOptions)
        {
            Check.ArgumentNullCheck(claimsIdentity, nameof(claimsIdentity), nameof(CreateToken));
            Check.ArgumentNullCheck(jwtOptions, nameof(jwtOptions), nameof(CreateToken));

            // make sure you do not put SQL connection strings or any passwords inside the claims identity
            if (claimsIdentity.Claims.Any(ContainsSecurityCriticalValue))
            {
                // The check covers every claim, the vector claim included, and aborts token
                // creation instead of dropping the offending claim.
                throw new InvalidOperationException("Invalid claim value - security problem.");
            }

            var jwtSecurityTokenHandler = new JwtSecurityTokenHandler();

            // The key holder and its bytes are both required before any signing work starts.
            if (jwtOptions.JwtKey == null)
            {
                throw new ArgumentException("JwtKey must be defined.");
            }
            
            if (jwtOptions.JwtKey.Key == null)
            {
                throw new ArgumentException("JwtKey.Key must be defined.");
            }

            var byteKey = jwtOptions.JwtKey.Key;
            var signatureAlgorithm = jwtOptions.JwtSignatureAlgorithm;
            if (string.IsNullOrWhiteSpace(signatureAlgorithm))
            {
                signatureAlgorithm = SecurityAlgorithms.HmacSha256;
            }

            // Don't generate signature if key is too short
            var signatureAlgorithmIsSha256 = signatureAlgorithm == SecurityAlgorithms.HmacSha256;
            // The 16-byte minimum is enforced only when the algorithm is exactly HmacSha256,
            // including the defaulted case; any other algorithm passes this check with any key
            // length.
            var keyLengthMinForSha256 = byteKey.Length >= 16;
            if (signatureAlgorithmIsSha256 && !keyLengthMinForSha256)
            {
                throw new InvalidOperationException("Sha265 requires a key with at least 16 bytes. " +
                                                    $"Current key has only {byteKey.Length} bytes.");
            }

            var digestAlgorithm = jwtOptions.JwtDigestAlgorithm;
            if (string.IsNullOrWhiteSpace(digestAlgorithm))
            {
                digestAlgorithm = SecurityAlgorithms.Sha256Digest;
            }

            // One UTC timestamp feeds both IssuedAt and Expires, so the lifetime is exactly
            // timeOutSeconds.
            var now = DateTime.UtcNow;
            // A missing timeout means 86400 seconds, one day; JwtTimeoutSeconds of 3600 gives
            // Expires one hour after now.
            var timeOutSeconds = jwtOptions.JwtTimeoutSeconds ?? 86400;
            var audience = jwtOptions.JwtAudience;
            var issuer = jwtOptions.JwtIssuer;
            var symmetricSecurityKey = new SymmetricSecurityKey(byteKey);

            if (!string.IsNullOrEmpty(jwtOptions.JwtKey.KeyId))
            {
                // KeyId is set only when given; it then appears as the kid header, which
                // JwtTokenReader.TryGetKid reads back.
                symmetricSecurityKey.KeyId = jwtOptions.JwtKey.KeyId;
            }

            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Subject = claimsIdentity,
                Expires = now.AddSeconds(timeOutSeconds),
                SigningCredentials = new SigningCredentials(symmetricSecurityKey, signatureAlgorithm, digestAlgorithm),
                Audience = audience,
                Issuer = issuer,
                IssuedAt = now
            };

            var token = jwtSecurityTokenHandler.CreateToken(tokenDescriptor);
            // WriteToken serialises the signed token to its compact dot-separated form.
            return jwtSecurityTokenHandler.WriteToken(token);
        }

        /// <summary>
        /// Null claims and empty or whitespace values pass. Otherwise a case-insensitive substring
        /// match on any of the three markers flags the claim, so even a value that merely contains
        /// the word password is rejected.
        /// </summary>
        private static bool ContainsSecurityCriticalValue(Claim? c)
        {
            var value = c?.Value;
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            return
                value.Contains("Data Source", StringComparison.InvariantCultureIgnoreCase) ||
                value.Contains("Initial Catalog", StringComparison.InvariantCultureIgnoreCase) ||
                value.Contains("Password", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}

/*
 * Reads the current user's identity details from the principal that the injected principal
 * provider supplies. It uses extension methods for the oid, user id, group and permission claims.
 * The principal is fetched anew on each call, and a missing or non-ClaimsPrincipal value raises
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selvera.Evaluation.Domain.Interfaces.Providers;

namespace Selvera.Evaluation.Infrastructure.Providers
{
    public class TokenClaimsProvider : ITokenClaimsProvider
    {
        private readonly IColibriPrincipalProvider _principalProvider;

        public TokenClaimsProvider(IColibriPrincipalProvider principalProvider)
        {
            _principalProvider = principalProvider;
        }

        public Guid GetUserOid()
        {
            return ClaimsPrincipal.UserOid();
        }

        public string GetUserName()
        {
            return ClaimsPrincipal.UserId();
        }

        public IEnumerable<Guid> GetUserGroupOids()
        {
            return ClaimsPrincipal.UserGroupsFromClaims();
        }

        public IEnumerable<Guid> GetUserPermissionOids()
        {
            return ClaimsPrincipal.PermissionsFromClaims();
        }

        /// <summary>
        /// Evaluated on every access. The as-cast turns a principal of any other type into null,
        /// which then throws just like a missing one.
        /// </summary>
        private System.Security.Claims.ClaimsPrincipal ClaimsPrincipal => 
            _principalProvider.GetClaimsPrincipal() as System.Security.Claims.ClaimsPrincipal 
            ?? throw new InvalidOperationException("No claims principal");
    }
}

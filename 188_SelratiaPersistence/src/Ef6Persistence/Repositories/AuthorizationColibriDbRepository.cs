/*
 * Builds a ClaimsPrincipal for a Colibri database login by one of two routes, chosen on each call.
 * When the no-password-check context is set, it loads the user, the user's groups, the roles of
 * those groups and the group settings from the repositories. It packs them into a user DTO, and a
 * scoped claims identity factory turns that DTO into the identity. Otherwise a scoped login
 * service checks the credentials, and the Sid claim of the resulting principal is then replaced
 * with the user's Oid. Both routes throw WrongUsernameOrPasswordException when no principal can be
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;
using Selratia.Domain;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Domain.Exceptions;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
	public class AuthorizationColibriDbRepository : IAuthorizationColibriDbRepository
    {
        #region Private

        private readonly IColibriLoggerSingleton log;
        private readonly IUserRepository userRepository;
        private readonly IColibriUserGroupRepository userGroupRepository;
        private readonly IRoleRepository roleRepository;
        private readonly ISettingsRepository settingsRepository;
        private readonly IColibriDbLogin colibriDbLogin;

       #endregion

        public AuthorizationColibriDbRepository(IColibriLoggerSingleton log,
                                                IUserRepository userRepository,
                                                IColibriUserGroupRepository userGroupRepository,
                                                IRoleRepository roleRepository,
                                                ISettingsRepository settingsRepository)
        {
	        this.log = log;
	        this.userRepository = userRepository;
	        this.userGroupRepository = userGroupRepository;
	        this.roleRepository = roleRepository;
	        this.settingsRepository = settingsRepository;
	        // Unlike the other dependencies, the login service is resolved from the container
	        // here, so one scoped instance serves this repository for as long as it lives.
	        this.colibriDbLogin = DiContainer.CreateScoped<IColibriDbLogin>();
        }

        /// <summary>
        /// NoPasswordCheckContext.IsNoPasswordCheck is read on every call, so the same instance can
        /// handle both single sign-on logins and password logins.
        /// </summary>
        public Task<ClaimsPrincipal> CreateDbPrincipalAsync(IUserDbConnection userDbConnection, CancellationToken cancellationToken)
        {
            if (NoPasswordCheckContext.IsNoPasswordCheck)
                return CreateDbPrincipalNoPwForSsoAsync(userDbConnection, cancellationToken);

            return CreateDbPrincipalWithPwAsync(userDbConnection, cancellationToken);
        }

        private async Task<ClaimsPrincipal> CreateDbPrincipalNoPwForSsoAsync(IUserDbConnection userDbConnection, CancellationToken cancellationToken)
        {
	        this.log.Debug("Begin to create Database Principal");

	        var userName = userDbConnection.ColibriUserId;
	        var encryptedPassword = userDbConnection.ColibriEncryptedPassword;

	        var user = await this.userRepository.GetByNameAsync(userName, false, ct: cancellationToken).ConfigureAwait(true);
	        // A user who is not found always fails. The stored password is compared with the
	        // connection's encrypted password only when the no-password-check flag is off.
	        if (user is null || (!NoPasswordCheckContext.IsNoPasswordCheck && encryptedPassword != user.Password))
	        {
		        this.log.Warn("Database Login failed, wrong username or password.");
		        this.log.DebugFormat(
			        "User: '{0}' | No-Check: '{1}'", user?.Name ?? "<?>", NoPasswordCheckContext.IsNoPasswordCheck);

		        throw new WrongUsernameOrPasswordException();
	        }

	        this.log.DebugFormat("Found user '{0}' on database.", user.Name);

	        // The HashSet drops duplicate group memberships, and the same set filters both the
	        // group query and the role query.
	        var colibriUserGroupOids = new HashSet<Guid>(user.ColibriUserGroupUser.Select(i => i.ColibriUserGroupOid));

	        // Get user groups data
	        ColibriUserGroupFilterSet colibriUserGroupFilterSet = new ();
	        colibriUserGroupFilterSet.AddPrimaryKeys(colibriUserGroupOids);
			IList<ColibriUserGroup> colibriUserGroups = await this.userGroupRepository.GetByFilterAsync(
                colibriUserGroupFilterSet, cancellationToken).ConfigureAwait(false);

	        // Get roles data
	        RoleFilterSet roleFilterSet = new ();
	        // Roles are fetched for all of the user's groups in one query. Each group DTO built
	        // below receives this whole role list, not only the roles of that group.
	        roleFilterSet.AddColibriUserGroupOids(colibriUserGroupOids);
			IList<Role> roles = await this.roleRepository.GetByFilterAsync(roleFilterSet, cancellationToken).ConfigureAwait(false);

	        // If no settings are found, all three default group oids are null. A permission with a
	        // null oid becomes Guid.Empty in the role DTOs.
	        var settings = await this.settingsRepository.LoadGroupSettingsAsync(user.Name, cancellationToken).ConfigureAwait(false);
	        var folderAccessGroupOid = settings?.FolderAccessGroupOid;
	        var inkMatchDefaultGroupOid = settings?.InkMatchDefaultGroupOid;
	        var evaluationDefaultGroupOid = settings?.EvaluationDefaultGroupOid;

	        // Create DTO for token generation
	        var tokenUser = new ColibriUserDto(
		        user.Oid,
		        user.Name,
		        new List<ColibriUserGroupDto>(colibriUserGroups.Select(i => new ColibriUserGroupDto(
			        i.Oid,
			        i.Name,
			        i.ExternalLink,
			        i.ExternalLinkName,
			        new List<ColibriRoleDto>(roles.Select(j => new ColibriRoleDto(j.RolePermission.Select(k => k.PermissionOid ?? Guid.Empty)))))))
		        , user.LanguageCode ?? "",
		        folderAccessGroupOid,
		        inkMatchDefaultGroupOid,
		        evaluationDefaultGroupOid
	        );

	        // Use factory to create identity
	        var claimsIdentity = DiContainer.CreateScoped<Selratia.Auth.Adapters.Facades.IClaimsIdentityFactory>().CreateClaimsIdentity(
		        tokenUser,
		        userDbConnection.ReadonlyColibriDbConnection.Schema,
		        "",
		        cancellationToken);

	        // The "name" claim uses the display name and falls back to the login name when the
	        // display name is null.
	        claimsIdentity.AddClaim(new Claim("name", user.DisplayName ?? user.Name));

	        return new ClaimsPrincipal(claimsIdentity);
        }

        private async Task<ClaimsPrincipal> CreateDbPrincipalWithPwAsync(IUserDbConnection userDbConnection, CancellationToken cancellationToken)
        {
	        this.log.Debug("Begin to create Database Principal");

	        var dbUserId = userDbConnection.ColibriUserId;
	        var dbEncryptedPw = userDbConnection.ColibriEncryptedPassword;
            // The password is passed on in its encrypted form, and the login service does the
            // check.
            var dbCredential = new ColibriDbCredentialEncryptedPwDto()
	        { 
		        UserId = dbUserId, 
		        EncryptedPassword = dbEncryptedPw
	        };

	        var principalResult = await this.colibriDbLogin
                .DoColibriLoginAndGetClaimsPrincipalAsync(dbCredential, cancellationToken);

	        // A null result and a result whose Success is false or null both count as a failed
	        // login.
	        if (principalResult?.Success != true)
	        {
		        this.log.Warn("Database Login failed, wrong username or password.");
				this.log.DebugFormat("User: '{0}' | No-Check: '{1}'", dbUserId ?? "<?>", NoPasswordCheckContext.IsNoPasswordCheck);
				this.log.DebugFormat("Reason: '{0}'", principalResult?.ErrorMessage ?? "<?>");
		        throw new WrongUsernameOrPasswordException();
	        }

	        // The principal from the login service is returned only after its Sid claim has been
	        // rewritten to carry the user's Oid.
	        return await AddColibriUserOidAsync(principalResult.ClaimsPrincipal, dbUserId, cancellationToken);
        }

        /// <summary>
        /// Swaps the first Sid claim for one holding the user's Oid as a string, and adds the claim
        /// if none was present. For an unknown user the value is Guid.Empty's string. Any exception
        /// is logged, and the unchanged principal is returned, so a failed lookup never blocks a
        /// login.
        /// </summary>
        private async Task<ClaimsPrincipal> AddColibriUserOidAsync(ClaimsPrincipal claimsPrincipal, string userName, CancellationToken ct)
        {
	        try
	        {
		        var user = await this.userRepository.GetByNameAsync(userName, true, ct);
				var userOidClaim = new Claim(ClaimTypes.Sid, (user?.Oid ?? Guid.Empty).ToString());
				List<Claim> list = claimsPrincipal.Claims.ToList();
				// Only the first Sid claim is removed, so any further Sid claims stay in the list
				// next to the new one.
				Claim claim = list.FirstOrDefault((Claim i) => i.Type == ClaimTypes.Sid);
                if (claim != null)
                {
                    list.Remove(claim);
                }

                list.Add(userOidClaim);
                // The new identity keeps the original authentication type, and the other
                // identities of the principal are flattened into this one.
                return new ClaimsPrincipal(new ClaimsIdentity(list, claimsPrincipal.Identity?.AuthenticationType));
	        }
	        catch (Exception exc)
	        {
		        this.log.Error("Add user oid failed.", exc);
		        return claimsPrincipal;
	        }
        }
    }
}

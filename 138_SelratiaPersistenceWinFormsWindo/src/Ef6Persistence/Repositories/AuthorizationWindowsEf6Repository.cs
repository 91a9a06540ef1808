/*
 * Builds a ClaimsPrincipal for the Windows user running the process, using a database connection
 * that permits Windows login. The method first checks that the connection allows Windows login and
 * that the current identity is authenticated. It then reads Active Directory group names unless
 * the first LDAP configuration is set to token-only, and maps them to Selratia group IDs. If no
 * IDs are found it throws. Otherwise it combines the IDs with custom groups, authentication data
 * and per-user group settings into a claims identity.
 */
using System.Security.Claims;
using System.Security.Principal;

using Selratia.Auth.Abstractions.InternalApiV1.DataContracts;
using Selratia.Auth.Adapters.Facades;
using Selratia.Domain;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.WinForms.Windows.Ef6Persistence.Repositories;

public class AuthorizationWindowsEf6Repository : IAuthorizationWindowsRepository
{
    private readonly IAdsService adsService;
    private readonly IColibriLoggerSingleton log;
    private readonly IObjectFactory objectFactory;
    private readonly ILdapConfigRepository ldapConfigRepository;
    private readonly ISettingsRepository settingsRepository;

    public AuthorizationWindowsEf6Repository(
        IAdsService adsService,
        IColibriLoggerSingleton log,
        IObjectFactory objectFactory,
        ILdapConfigRepository ldapConfigRepository,
        ISettingsRepository settingsRepository)
    {
        this.adsService = adsService;
        this.log = log;
        this.objectFactory = objectFactory;
        this.ldapConfigRepository = ldapConfigRepository;
        this.settingsRepository = settingsRepository;
    }

    public async Task<ClaimsPrincipal> CreateAdPrincipal(IUserDbConnection userDbConnection, CancellationToken cancellationToken)
    {
        log.Debug("Begin to create Active Directory Principal");
        var windowsAuthenticationService = objectFactory.Create<IWindowsAuthenticationService>();

        var currentIdentity = WindowsIdentity.GetCurrent();

        // Both a disabled Windows-login flag and a missing or unauthenticated identity raise the
        // same exception, so callers cannot tell the two cases apart.
        if (!(userDbConnection.ReadonlyColibriDbConnection.UseWindowsIdentityForColibriLogin && currentIdentity != null && currentIdentity.IsAuthenticated))
        {
            log.Warn("Active Directory Login failed, AD-login not allowed or authentication failed.");
            throw new WindowsIdentityNotAllowedOrFoundException();
        }

        var userName = currentIdentity.Name;

        log.DebugFormat("Windows login for user '{0}'", userName);

        // The extracted short name is used for the authentication and group-settings lookups,
        // while the full identity name still goes to the AD group query.
        var simpleUserName = adsService.ExtractUserName(userName);

        ISet<string> userGroupNames = new HashSet<string>();
        var ldapConfigs = await ldapConfigRepository.GetAllAsync(cancellationToken).ConfigureAwait(true);
        // Only the first LDAP configuration is used; an empty list yields null, and every later
        // ldapConfig access is null-guarded.
        var ldapConfig = ldapConfigs.Count > 0 ? ldapConfigs[0] : null;
        // AD groups are skipped only when TokenAuthenticationOnly is explicitly true. A missing
        // config or a null flag still queries AD, with an empty root string when there is no
        // config. When skipped, userGroupNames stays empty and the group mapping has only the
        // identity to work from.
        if (ldapConfig?.TokenAuthenticationOnly == null || !ldapConfig.TokenAuthenticationOnly.Value)
        {
            userGroupNames = adsService.GetAdUserGroupNames(userName, ldapConfig != null ? ldapConfig.Root : string.Empty);
        }

        var colibriUserGroupIDs = windowsAuthenticationService.GetSelratiaUserGroupIDs(userGroupNames, currentIdentity, cancellationToken);

        // An empty mapping counts as a failed login, so a user with no matching Selratia groups
        // cannot get a principal.
        if (colibriUserGroupIDs.Count == 0)
        {
            log.Warn("Active Directory Login failed, could not find user-groups.");
            throw new WindowsIdentityNotAllowedOrFoundException();
        }

        // With no LDAP configuration, all four fields of the DTO are null.
        var ldapConfigDto = new LdapConfigDto(ldapConfig?.Root, ldapConfig?.GroupPattern, ldapConfig?.DomainPrefix, ldapConfig?.TokenAuthenticationOnly);
        var customUserGroups = windowsAuthenticationService.GetCustomUserGroups(userGroupNames, currentIdentity, ldapConfigDto, cancellationToken);
        var userLogonAuthorization = new Dictionary<Guid, string>();

        var authentication = windowsAuthenticationService.GetAuthentication(simpleUserName, colibriUserGroupIDs, userLogonAuthorization, cancellationToken);

        // Settings may be null, in which case the three group OIDs below are null and are passed
        // on to the claims identity that way.
        var groupSettings = await settingsRepository.LoadGroupSettingsAsync(simpleUserName, cancellationToken).ConfigureAwait(false);
        var folderAccessGroupOid = groupSettings?.FolderAccessGroupOid;
        var inkMatchDefaultGroupOid = groupSettings?.InkMatchDefaultGroupOid;
        var evaluationDefaultGroupOid = groupSettings?.EvaluationDefaultGroupOid;
        var database = userDbConnection.ReadonlyColibriDbConnection;
        // The factory is resolved per call from the container rather than injected, so each
        // principal is built by a freshly scoped factory.
        var claimsIdentityFactory = DiContainer.CreateScoped<IClaimsIdentityFactory>();
        var result = new ClaimsPrincipal(claimsIdentityFactory.CreateClaimsIdentity(simpleUserName, database.Schema, colibriUserGroupIDs, authentication, null, true, customUserGroups, "", "", folderAccessGroupOid, cancellationToken,
            inkMatchDefaultGroupOid, evaluationDefaultGroupOid));
        return result;
    }
}

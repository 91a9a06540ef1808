/*
 * Checks a user name and password like the authentication facade, but loads the complete user with
 * groups, roles and permissions and returns a claims principal built from them, or null when no
 * user matches. The plain-password overload null-checks and encodes the password before joining
 * the encrypted-password path. That path turns the groups into an oid-to-name map and the
 * permissions into a set of strings without repeats. It then hands both, with several fixed values
 * and the user's default groups, to the claims identity factory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.EfCore.Adapters.Repositories;
using Selratia.Framework.Architecture;
using Selratia.Framework.Crypto;

namespace Selratia.Auth.EfCore.Adapters.Facades;

public class AuthorizationFacade : IAuthorization
{
    private readonly IColibriUserRepository colibriUserRepository;
    private readonly IPasswordEncryptor passwordEncryptor;
    private readonly IClaimsIdentityFactory claimsIdentityFactory;

    public AuthorizationFacade(
        IColibriUserRepository colibriUserRepository,
        IPasswordEncryptor passwordEncryptor,
        IClaimsIdentityFactory claimsIdentityFactory)
    {
        this.colibriUserRepository = colibriUserRepository;
        this.passwordEncryptor = passwordEncryptor;
        this.claimsIdentityFactory = claimsIdentityFactory;
    }

    public Task<IColibriAuthorityDto> AuthorizeAsync(ColibriDbCredentialDto colibriDbCredentialDto, CancellationToken ct = default)
    {
        Check.ArgumentNullCheck(colibriDbCredentialDto, nameof(colibriDbCredentialDto), nameof(AuthorizeAsync));
        return AuthorizeWithUnencryptedPasswordAsync(colibriDbCredentialDto.UserId, colibriDbCredentialDto.Password, ct);
    }

    public Task<IColibriAuthorityDto> AuthorizeAsync(ColibriDbCredentialEncryptedPwDto colibriDbCredentialEncryptedPwDto, CancellationToken ct = default)
    {
        Check.ArgumentNullCheck(colibriDbCredentialEncryptedPwDto, nameof(colibriDbCredentialEncryptedPwDto), nameof(AuthorizeAsync));
        return AuthorizeWithEncryptedPasswordAsync(colibriDbCredentialEncryptedPwDto.UserId, colibriDbCredentialEncryptedPwDto.EncryptedPassword, ct);
    }

    private Task<IColibriAuthorityDto> AuthorizeWithUnencryptedPasswordAsync(string userName, string password, CancellationToken ct)
    {
        Check.ArgumentNullCheck(userName, nameof(userName), nameof(AuthorizeWithUnencryptedPasswordAsync));
        Check.ArgumentNullCheck(password, nameof(password), nameof(AuthorizeWithUnencryptedPasswordAsync));

        // The complete-user lookup takes the encoded password, so the plain value is encoded
        // first.
        var encryptedPassword = passwordEncryptor.EncodePassword(password);
        return AuthorizeWithEncryptedPasswordAsync(userName, encryptedPassword, ct);
    }

    private async Task<IColibriAuthorityDto> AuthorizeWithEncryptedPasswordAsync(string userName, string encryptedPassword, CancellationToken ct)
    {
        var colibriUser = await colibriUserRepository.GetCompleteAsync(userName, encryptedPassword, ct).ConfigureAwait(false);
        if (colibriUser == null)
            return null;

        // ToDictionary throws ArgumentException if two groups share an Oid; names become the
        // values, so groups A named "Admins" and B named "Users" give {A: "Admins", B: "Users"}.
        var colibriGroups = colibriUser.Groups.ToDictionary(k => k.Oid, v => v.Name);

        // Flattens groups to roles to permissions; the set drops repeats, so a permission P
        // granted by two roles in two groups appears once.
        var userPermissions = new HashSet<string>(colibriUser.Groups.SelectMany(g => g.Roles).SelectMany(r => r.Permissions).Select(p => p.PermissionOid.ToString()));

        // Guid.Empty, false, an empty list and empty strings fill fixed argument positions below;
        // a null LanguageCode is passed as an empty string.
        var group = Guid.Empty;
        var myGroups = new List<Tuple<IDictionary<Guid, string>, string>>();
        var identity = claimsIdentityFactory.CreateClaimsIdentity(
            colibriUser.Name,
            "",
            colibriGroups,
            userPermissions,
            group,
            false, myGroups, "", colibriUser.LanguageCode ?? "",
            colibriUser.FolderAccessDefaultGroup,
            ct,
            colibriUser.InkMatchDefaultGroup,
            colibriUser.EvaluationDefaultGroup);

        return new ColibriAuthorityDto(new System.Security.Claims.ClaimsPrincipal(identity));
    }

    /// <summary>
    /// Exposes the built principal; it is constructed only after a user matched.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Local")]
    private class ColibriAuthorityDto : IColibriAuthorityDto
    {
        public ColibriAuthorityDto(System.Security.Claims.ClaimsPrincipal principal)
        {
            Check.ArgumentNullCheck(principal, nameof(principal), ".ctor");
            Principal = principal;
        }

        public System.Security.Claims.ClaimsPrincipal Principal { get; }
    }
}

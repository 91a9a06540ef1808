/*
 * Checks a user name and password against the user repository and returns an identity holding only
 * the matched user's name, or null when no user matches. The plain-password overload null-checks
 * the name and password, encodes the password with the injected encryptor and then joins the
 * encrypted-password path. The encrypted-password overload hands its DTO fields to that path as
 * they are. The final step asks the repository for a shallow user, with no groups loaded, by name
 * and encoded password.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.EfCore.Adapters.Repositories;
using Selratia.Framework.Architecture;
using Selratia.Framework.Crypto;

namespace Selratia.Auth.EfCore.Adapters.Facades;

public class AuthenticationFacade : IAuthentication
{
    private readonly IColibriUserRepository colibriUserRepository;
    private readonly IPasswordEncryptor passwordEncryptor;

    public AuthenticationFacade(IColibriUserRepository colibriUserRepository, IPasswordEncryptor passwordEncryptor)
    {
        this.colibriUserRepository = colibriUserRepository;
        this.passwordEncryptor = passwordEncryptor;
    }

    public Task<IColibriIdentityDto> AuthenticateAsync(ColibriDbCredentialDto colibriDbCredentialDto, CancellationToken ct = default)
    {
        Check.ArgumentNullCheck(colibriDbCredentialDto, nameof(colibriDbCredentialDto), nameof(AuthenticateAsync));
        return AuthenticateWithUnencryptedPasswordAsync(colibriDbCredentialDto.UserId, colibriDbCredentialDto.Password, ct);
    }

    public Task<IColibriIdentityDto> AuthenticateAsync(ColibriDbCredentialEncryptedPwDto colibriDbCredentialEncryptedPwDto, CancellationToken ct = default)
    {
        Check.ArgumentNullCheck(colibriDbCredentialEncryptedPwDto, nameof(colibriDbCredentialEncryptedPwDto), nameof(AuthenticateAsync));
        return AuthenticateWithEncryptedPasswordAsync(colibriDbCredentialEncryptedPwDto.UserId, colibriDbCredentialEncryptedPwDto.EncryptedPassword, ct);
    }

    private Task<IColibriIdentityDto> AuthenticateWithUnencryptedPasswordAsync(string userName, string password, CancellationToken ct)
    {
        Check.ArgumentNullCheck(userName, nameof(userName), nameof(AuthenticateWithUnencryptedPasswordAsync));
        Check.ArgumentNullCheck(password, nameof(password), nameof(AuthenticateWithUnencryptedPasswordAsync));

        // The lookup takes the password in encoded form, so the plain value is encoded here before
        // it joins the shared path.
        var encryptedPassword = passwordEncryptor.EncodePassword(password);
        return AuthenticateWithEncryptedPasswordAsync(userName, encryptedPassword, ct);
    }

    private async Task<IColibriIdentityDto> AuthenticateWithEncryptedPasswordAsync(string userName, string encryptedPassword, CancellationToken cancellationToken)
    {
        var colibriUser = await colibriUserRepository.GetShallowAsync(userName, encryptedPassword, cancellationToken).ConfigureAwait(false);
        // A missing match yields a null result rather than an exception, so every caller of either
        // overload must check for null.
        if (colibriUser == null)
            return null;

        return new ColibriIdentityDto(colibriUser.Name);
    }

    /// <summary>
    /// Carries the matched user's Name as UserId; it is created only after a successful lookup.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Local")]
    private class ColibriIdentityDto : IColibriIdentityDto
    {
        public ColibriIdentityDto(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; }
    }
}

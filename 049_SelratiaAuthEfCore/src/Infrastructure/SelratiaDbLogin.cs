/*
 * Performs a database login for two credential kinds, plain and encrypted-password, each returning
 * either a claims principal or a JWT. Every public method checks its argument, then runs the
 * matching private overload: authenticate, then authorize with the same credential, and take the
 * principal from the authorization result. The JWT variants go on to pass that principal and the
 * credential's PlatformId to the token factory. Either step returning null yields a failed result
 * with the same "Invalid username or password" message, so callers cannot tell which step refused.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.EfCore.Adapters;
using Selratia.Framework.Architecture;

namespace Selratia.Auth.EfCore.Infrastructure;

public class SelratiaDbLogin : IColibriDbLogin
{
    private readonly IAuthentication authentication;
    private readonly IAuthorization authorization;
    private readonly IJwtTokenFactory jwtTokenFactory;

    public SelratiaDbLogin(
        IAuthentication authentication,
        IAuthorization authorization,
        IJwtTokenFactory jwtTokenFactory)
    {
        this.authentication = authentication;
        this.authorization = authorization;
        this.jwtTokenFactory = jwtTokenFactory;
    }

    /// <summary>
    /// Returns the private login task directly; the argument check runs synchronously before that
    /// task is created.
    /// </summary>
    public Task<ColibriDbLoginClaimsPrincipalResultDto>
        DoColibriLoginAndGetClaimsPrincipalAsync(
            ColibriDbCredentialDto selratiaDbCredentialDto, CancellationToken cancellationToken = default)
    {
        Check.ArgumentNullCheck(
            selratiaDbCredentialDto,
            nameof(selratiaDbCredentialDto),
            nameof(DoColibriLoginAndGetClaimsPrincipalAsync));

        return DoSelratiaDbLoginAsync(selratiaDbCredentialDto, cancellationToken);
    }

    public async Task<ColibriDbLoginJwtResultDto> DoColibriLoginAndGetJwtTokenAsync(
        ColibriDbCredentialDto selratiaDbCredentialDto, CancellationToken cancellationToken = default)
    {
        Check.ArgumentNullCheck(
            selratiaDbCredentialDto,
            nameof(selratiaDbCredentialDto),
            nameof(DoColibriLoginAndGetJwtTokenAsync));

        var result = await DoSelratiaDbLoginAsync(selratiaDbCredentialDto, cancellationToken)
            .ConfigureAwait(false);

        // On failure the login's error message is passed on and the token is an empty string; no
        // token is created.
        if (!result.Success)
        {
            return new ColibriDbLoginJwtResultDto(false, result.ErrorMessage, "");
        }

        var jwtToken = await jwtTokenFactory.CreateTokenAsync(
            result.ClaimsPrincipal,
            selratiaDbCredentialDto.PlatformId,
            false,
            cancellationToken);

        return new ColibriDbLoginJwtResultDto(true, "", jwtToken);
    }

    /// <summary>
    /// Same as the plain-credential overload; the compiler picks the private overload by the static
    /// type of the DTO.
    /// </summary>
    public Task<ColibriDbLoginClaimsPrincipalResultDto>
        DoColibriLoginAndGetClaimsPrincipalAsync(
            ColibriDbCredentialEncryptedPwDto selratiaDbCredentialEncryptedPwDto, CancellationToken cancellationToken = default)
    {
        Check.ArgumentNullCheck(
            selratiaDbCredentialEncryptedPwDto,
            nameof(selratiaDbCredentialEncryptedPwDto),
            nameof(DoColibriLoginAndGetClaimsPrincipalAsync));

        return DoSelratiaDbLoginAsync(selratiaDbCredentialEncryptedPwDto, cancellationToken);
    }

    /// <summary>
    /// Same flow as the plain JWT overload, taking PlatformId from the encrypted-password
    /// credential.
    /// </summary>
    public async Task<ColibriDbLoginJwtResultDto> DoColibriLoginAndGetJwtTokenAsync(
        ColibriDbCredentialEncryptedPwDto selratiaDbCredentialEncryptedPwDto, CancellationToken cancellationToken = default)
    {
        Check.ArgumentNullCheck(
            selratiaDbCredentialEncryptedPwDto,
            nameof(selratiaDbCredentialEncryptedPwDto),
            nameof(DoColibriLoginAndGetJwtTokenAsync));

        var result = await DoSelratiaDbLoginAsync(selratiaDbCredentialEncryptedPwDto, cancellationToken)
            .ConfigureAwait(false);

        if (!result.Success)
        {
            return new ColibriDbLoginJwtResultDto(false, result.ErrorMessage, "");
        }

        var jwtToken = await jwtTokenFactory.CreateTokenAsync(
            result.ClaimsPrincipal,
            selratiaDbCredentialEncryptedPwDto.PlatformId,
            false,
            cancellationToken);

        return new ColibriDbLoginJwtResultDto(true, "", jwtToken);
    }

    /// <summary>
    /// Authentication only gates the login: its result is tested for null and otherwise unused, and
    /// authorization receives the original credential rather than the authenticated user.
    /// </summary>
    private async Task<ColibriDbLoginClaimsPrincipalResultDto> DoSelratiaDbLoginAsync(
        ColibriDbCredentialDto selratiaDbCredentialDto, CancellationToken cancellationToken = default)
    {
        var selratiaAuthenticatedUserDto =
            await authentication.AuthenticateAsync(selratiaDbCredentialDto, cancellationToken)
                .ConfigureAwait(false);

        if (selratiaAuthenticatedUserDto is null)
        {
            return new ColibriDbLoginClaimsPrincipalResultDto(
                false, "Invalid username or password", null);
        }

        var selratiaAuthorityDto =
            await authorization.AuthorizeAsync(selratiaDbCredentialDto, cancellationToken)
                .ConfigureAwait(false);

        if (selratiaAuthorityDto is null)
        {
            return new ColibriDbLoginClaimsPrincipalResultDto(
                false, "Invalid username or password", null);
        }

        // The returned principal is the one held by the authorization result.
        return new ColibriDbLoginClaimsPrincipalResultDto(
            true, "", selratiaAuthorityDto.Principal);
    }

    /// <summary>
    /// Mirrors the overload above for encrypted-password credentials; the two must be changed
    /// together to keep both login paths alike.
    /// </summary>
    private async Task<ColibriDbLoginClaimsPrincipalResultDto> DoSelratiaDbLoginAsync(
        ColibriDbCredentialEncryptedPwDto selratiaDbCredentialDto, CancellationToken cancellationToken = default)
    {
        var selratiaAuthenticatedUserDto =
            await authentication.AuthenticateAsync(selratiaDbCredentialDto, cancellationToken)
                .ConfigureAwait(false);

        if (selratiaAuthenticatedUserDto is null)
        {
            return new ColibriDbLoginClaimsPrincipalResultDto(
                false, "Invalid username or password", null);
        }

        var selratiaAuthorityDto =
            await authorization.AuthorizeAsync(selratiaDbCredentialDto, cancellationToken)
                .ConfigureAwait(false);

        if (selratiaAuthorityDto is null)
        {
            return new ColibriDbLoginClaimsPrincipalResultDto(
                false, "Invalid username or password", null);
        }

        return new ColibriDbLoginClaimsPrincipalResultDto(
            true, "", selratiaAuthorityDto.Principal);
    }
}

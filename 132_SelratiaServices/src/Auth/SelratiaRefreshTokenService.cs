/*
 * Issues opaque refresh tokens, each 32 random bytes in Base64. Only the SHA-256 hash of a token
 * is stored, as the repository key, together with the identity and issue time, so the raw token is
 * never kept. Redeeming a token first sweeps expired sessions and then removes the matching entry,
 * so a token works once even when it has expired.
 */
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using System.Security.Claims;
using System.Security.Cryptography;

namespace Selratia.Services.Auth;

public class SelratiaRefreshTokenService(
    IConfigurationManager configurationManager,
    RefreshTokenRepository refreshTokenRepository,
    IColibriLoggerSingleton logger)
{
    public string CreateRefreshToken(ClaimsIdentity claimsIdentity, DateTimeOffset issuedUtc)
    {
        var refreshToken = Convert.ToBase64String(SelratiaJwtService.RandomBytes(256 / 8));
        var refreshTokenTimeout = GetRefreshTokenTimeout();
        // Expiry checks in this class use IssuedUtc plus the timeout read at check time, not this
        // stored value.
        var absoluteExpiration = DateTime.UtcNow + refreshTokenTimeout;

        var success = refreshTokenRepository.TryAdd(ComputeHash(refreshToken),
            new ColibriSession(claimsIdentity, issuedUtc, absoluteExpiration));
        // TryAdd fails only if the hash is already present as a key.
        if (!success)
        {
            throw new Exception("Refresh token creation failed.");
        }

        return refreshToken;
    }

    public TokenRefreshResult CheckAndRetrieve(string refreshToken)
    {
        CleanUp();

        var hash = ComputeHash(refreshToken);
        // The entry is removed rather than read, so this token cannot be redeemed again.
        var found = refreshTokenRepository.TryRemove(hash, out var selratiaSession);

        if (!found)
        {
            return new TokenRefreshResult(false, "Not found", null);
        }

        // Catches sessions that expire between the sweep and this lookup.
        if (IsExpired(selratiaSession))
        {
            return new TokenRefreshResult(false, "Expired", null);
        }

        return new TokenRefreshResult(true, "Success", new ClaimsPrincipal(selratiaSession.Identity));
    }

    private void CleanUp()
    {
        // A failed sweep is logged and swallowed, so redemption still goes on.
        try
        {
            foreach (var (key, session) in refreshTokenRepository.GetAll())
            {
                if (IsExpired(session))
                {
                    logger.DebugFormat("Removing key '{0}' from refresh token cache.", key);
                    refreshTokenRepository.TryRemove(key, out _);
                }
            }
        }
        catch (Exception e)
        {
            logger.Error("Clean up of expired refresh tokens failed.", e);
        }
    }

    private static string ComputeHash(string input)
    {
        // Throws FormatException when the input is not valid Base64.
        var inputBytes = Convert.FromBase64String(input);
        using var sha256 = SHA256.Create();
        return Convert.ToBase64String(sha256.ComputeHash(inputBytes));
    }

    private TimeSpan GetRefreshTokenTimeout()
    {
        return TimeSpan.FromSeconds(
            configurationManager.GetSettingAsInt("RefreshTokenTimeoutSeconds",
                SelratiaJwtService.DefaultRefreshTokenTimeoutSeconds));
    }

    private bool IsExpired(ColibriSession selratiaSession)
    {
        var refreshTokenTimeout = GetRefreshTokenTimeout();
        // For example, a token issued at 10:00 with the default 86400 seconds counts as expired
        // from just after 10:00 the next day.
        return selratiaSession.IssuedUtc + refreshTokenTimeout < DateTimeOffset.UtcNow;
    }
}

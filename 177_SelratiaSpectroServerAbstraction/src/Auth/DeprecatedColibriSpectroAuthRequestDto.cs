/*
 * Carries a user id and password for the older password-based authentication request.
 */
namespace Selratia.SpectroServer.Abstraction.Auth;

public class DeprecatedColibriSpectroAuthRequestDto
{
    public string ColibriUserId { get; set; }
    public string ColibriPassword { get; set; }
}

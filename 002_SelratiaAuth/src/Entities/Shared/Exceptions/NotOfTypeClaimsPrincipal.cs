/*
 * An unauthorized failure whose Info states that the principal must be a ClaimsPrincipal.
 */
namespace Selratia.Auth.Entities.Shared.Exceptions;

public class NotOfTypeClaimsPrincipal : UnauthorizedException
{
    public override string Info => "The principal must be a ClaimsPrincipal";
}

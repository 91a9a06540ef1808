/*
 * An unauthorized failure whose Info reports that no principal was available.
 */
namespace Selratia.Auth.Entities.Shared.Exceptions;

public class NoPrincipalException : UnauthorizedException
{
    public override string Info => "No principal";
}

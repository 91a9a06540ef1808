/*
 * Abstract grouping, so callers can catch every authorization failure through one type.
 */
namespace Selratia.Auth.Entities.Shared.Exceptions;

public abstract class UnauthorizedException : ExceptionBase
{
}

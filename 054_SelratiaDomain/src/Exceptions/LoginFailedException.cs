/*
 * Abstract user-facing base shared by the login-related errors; each subclass supplies its own
 * Reason.
 */
namespace Selratia.Domain.Exceptions;

public abstract class LoginFailedException : UserFriendlyException
{
    protected LoginFailedException()
    {
    }
}

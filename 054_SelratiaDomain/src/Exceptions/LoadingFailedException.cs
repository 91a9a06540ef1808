/*
 * Non-user-facing exception that only forwards its message to the base class.
 */
namespace Selratia.Domain.Exceptions;

public class LoadingFailedException : ColibriException
{
    public LoadingFailedException(string message) : base(message)
    {
    }
}

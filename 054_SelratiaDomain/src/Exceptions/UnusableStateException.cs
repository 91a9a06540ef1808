/*
 * Exception with the three standard constructors forwarding unchanged to ColibriException; it has
 * no Reason.
 */
namespace Selratia.Domain.Exceptions;

public class UnusableStateException : ColibriException
{
    public UnusableStateException()
    {
    }

    public UnusableStateException(string message) : base(message)
    {
    }

    public UnusableStateException(string message, Exception inner) : base(message, inner)
    {
    }
}

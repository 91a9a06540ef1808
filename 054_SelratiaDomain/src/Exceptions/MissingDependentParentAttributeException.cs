/*
 * Exception with the three standard constructors, each forwarding unchanged to ColibriException;
 * it carries no Reason and is not a user-facing error.
 */
namespace Selratia.Domain.Exceptions;

public class MissingDependentParentAttributeException : ColibriException
{
    public MissingDependentParentAttributeException()
    {
    }

    public MissingDependentParentAttributeException(string message) : base(message)
    {
    }

    public MissingDependentParentAttributeException(string message, Exception inner)
        : base(message, inner)
    {
    }
}

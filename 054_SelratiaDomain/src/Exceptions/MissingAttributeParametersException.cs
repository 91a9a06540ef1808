/*
 * Exception with the three standard constructors, each forwarding unchanged to ColibriException;
 * it carries no Reason and is not a user-facing error.
 */
namespace Selratia.Domain.Exceptions;

public class MissingAttributeParametersException : ColibriException
{
    public MissingAttributeParametersException()
    {
    }

    public MissingAttributeParametersException(string message) : base(message)
    {
    }

    public MissingAttributeParametersException(string message, Exception inner)
        : base(message, inner)
    {
    }
}

/*
 * Base for the not-found errors: a DomainException with a message and, optionally, an inner
 * exception.
 */
namespace Selratia.ColorHub.Exceptions;

public class NotFoundException : DomainException
{
    public NotFoundException(string message) : base(message)
    {
    }

    public NotFoundException(string message, Exception e) : base(message, e)
    {
    }
}

/*
 * Abstract base exception whose three protected constructors only forward to the matching
 * System.Exception constructors.
 */
namespace Selratia.Domain.Exceptions;

public abstract class ColibriException : Exception
{
    protected ColibriException()
    {
    }

    protected ColibriException(string message) : base(message)
    {
    }

    protected ColibriException(string message, Exception inner): base(message, inner)
    {
    }
}

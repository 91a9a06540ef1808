/*
 * Abstract base for PWI errors, which passes only a message on to Exception.
 */
namespace Selratia.ColorHub.Exceptions;

public abstract class PwiException : Exception
{
    protected PwiException(string message): base(message)
    {
        
    }
}

/*
 * Exception that records the call stack when it is created rather than when thrown, so StackTrace
 * is filled even if it is never thrown.
 */
#region

using static System.Environment;

#endregion

namespace Selratia.Domain.Exceptions;

public class ExceptionWithStacktrace : Exception
{
    private readonly string message;
    private readonly string stackTrace;

    public ExceptionWithStacktrace()
    {
        stackTrace = Environment.StackTrace;
    }

    public ExceptionWithStacktrace(string message) : this()
    {
        this.message = message;
    }

    public override string StackTrace => stackTrace;
    public override string Message => message;

    /// <summary>
    /// Message is null after the parameterless constructor, so that case prints only the type name
    /// and the stack.
    /// </summary>
    public override string ToString()
    {
        if (string.IsNullOrEmpty(message))
        {
            return GetType() + NewLine + StackTrace;
        }
        return Message + NewLine + GetType() + NewLine + StackTrace;
    }
}

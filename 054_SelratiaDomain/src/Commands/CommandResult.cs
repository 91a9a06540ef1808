/*
 * Typed command result carrying a success flag, message and value; the constructor stores its
 * error argument as Message.
 */
namespace Selratia.Domain.Commands;

public class CommandResult<TResult> : ICommandResult<TResult>
{
    public CommandResult(bool success, string error, TResult result)
    {
        Success = success;
        Message = error;
        Result = result;
    }

    public bool Success { get; }

    public string Message { get; }

    public TResult Result { get; }

    public override string ToString()
    {
        return base.ToString() + " " + Result;
    }
}

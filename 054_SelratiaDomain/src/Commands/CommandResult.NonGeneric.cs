/*
 * Untyped command result with a success flag and message; the factories give a success with an
 * empty message or a failure with the given message.
 */
namespace Selratia.Domain.Commands;

public class CommandResult : ICommandResultBase
{
    public CommandResult(bool success, string message)
    {
        Success = success;
        Message = message;
    }

    public bool Success { get; }

    public string Message { get; }

    public static CommandResult CreateSuccessCommandResult()
    {
        return new CommandResult(success: true, string.Empty);
    }

    public static CommandResult CreateFailedCommandResult(string message)
    {
        return new CommandResult(success: false, message);
    }

    /// <summary>
    /// Formats the flag and the quoted message, e.g. (False) 'denied'.
    /// </summary>
    public override string ToString()
    {
        return $"({Success}) '{Message}'";
    }
}

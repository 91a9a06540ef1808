/*
 * Command outcome: a success flag and message, plus a covariant typed Result in the generic form.
 */
namespace Selratia.Domain.Commands;

public interface ICommandResultBase
{
    bool Success { get; }
    string Message { get; }
}

public interface ICommandResult<out TResult> : ICommandResultBase
{
    TResult Result { get; }
}

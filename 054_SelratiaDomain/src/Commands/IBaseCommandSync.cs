/*
 * Synchronous counterparts of the async command contracts. Because ICommandResult<out TResult> is
 * returned directly, TResult can be covariant here.
 */
namespace Selratia.Domain.Commands
{
    public interface IBaseCommandSync
    {
        ICommandResultBase Execute();
    }
    public interface IBaseCommandSyncWithBaseResult<in TParameters>
    {
        ICommandResultBase Execute(TParameters parameters);
    }

    public interface IBaseCommandSync<out TResult>
    {
        ICommandResult<TResult> Execute();
    }

    public interface IBaseCommandSync<in TParameters, out TResult>
    {
        ICommandResult<TResult> Execute(TParameters parameters);
    }
}

/*
 * Cancellable async command contracts in four shapes: with or without a contravariant parameter,
 * and returning either a base success/message result or a typed result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Commands
{
    public interface IBaseCommandAsync
    {
        Task<ICommandResultBase> ExecuteAsync(CancellationToken cancellationToken);
    }
    public interface IBaseCommandAsyncWithBaseResult<in TParameters>
    {
        Task<ICommandResultBase> ExecuteAsync(TParameters parameters, CancellationToken cancellationToken);
    }

    /// <summary>
    /// TResult can't be marked out here, because the Task&lt;T&gt; class that wraps the result is
    /// invariant.
    /// </summary>
    public interface IBaseCommandAsync<TResult>
    {
        Task<ICommandResult<TResult>> ExecuteAsync(CancellationToken cancellationToken);
    }

    public interface IBaseCommandAsync<in TParameters, TResult>
    {
        Task<ICommandResult<TResult>> ExecuteAsync(TParameters parameters, CancellationToken cancellationToken);
    }
}

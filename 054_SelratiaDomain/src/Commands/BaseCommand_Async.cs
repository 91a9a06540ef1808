/*
 * Provides asynchronous command bases that differ only in whether they take parameters, report
 * progress and return a typed value or a bare result. Every ExecuteAsync keeps the same order:
 * check IsEnabled and return the no-permission result without running OnExecuteAsync, then await
 * OnExecuteAsync and pass its result through unchanged, and on any exception log it through
 * ErrorLogging and return an error result. The result factories come from the synchronous bases,
 * so messages match across both kinds of command.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Domain.Commands;

public abstract class BaseCommandAsync<TParameters, TProgress, TResult> : AbstractBaseCommand
{
    protected BaseCommandAsync(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {

    }
    /// <summary>
    /// Implementations build the whole result themselves; anything they throw, including an
    /// OperationCanceledException from the token, is caught in ExecuteAsync and becomes a failed
    /// result.
    /// </summary>
    protected abstract Task<ICommandResult<TResult>> OnExecuteAsync(TParameters parameters, CancellationToken cancellationToken, Progress<TProgress> progress);
    public async Task<ICommandResult<TResult>> ExecuteAsync(TParameters parameters, CancellationToken cancellationToken, Progress<TProgress> progress)
    {
        // IsEnabled checks the command's permissions on every call, so a denied user gets a failed
        // result with the no-permission message and the command body never runs.
        if (!IsEnabled)
        {
            return BaseCommandSync<TResult>.CreateNoPermissionResult();
        }

        try
        {
            // ConfigureAwait(false) lets the continuation, including the catch below, run on any
            // thread instead of returning to the caller's context.
            return await OnExecuteAsync(parameters, cancellationToken, progress).ConfigureAwait(continueOnCapturedContext: false);
        }
        catch (Exception e)
        {
            // The exception is logged with this command's type before becoming a failed result
            // whose message is the exception's message and whose value is default(TResult).
            ErrorLogging(e);
            return BaseCommandSync<TResult>.CreateErrorResult(e);
        }
    }
}

/// <summary>
/// Same flow as the generic variant with progress, but returns an ICommandResultBase, so failures
/// use the non-generic factory that prefers an IUserFriendlyException reason over the exception
/// message.
/// </summary>
public abstract class BaseCommandAsyncWithBaseResult<TParameters, TProgress> : AbstractBaseCommand
{
    protected BaseCommandAsyncWithBaseResult(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(
        logger, objectFactory)
    {

    }

    protected abstract Task<ICommandResultBase> OnExecuteAsync(TParameters parameters, CancellationToken cancellationToken, Progress<TProgress> progress);
    public async Task<ICommandResultBase> ExecuteAsync(TParameters parameters, CancellationToken cancellationToken, Progress<TProgress> progress)
    {
        if (!IsEnabled)
        {
            return BaseCommandSync.CreateNoPermissionResult();
        }

        try
        {
            return await OnExecuteAsync(parameters, cancellationToken, progress).ConfigureAwait(continueOnCapturedContext: false);
        }
        catch (Exception e)
        {
            ErrorLogging(e);
            return BaseCommandSync.CreateErrorResult(e);
        }
    }
}

public abstract class BaseCommandAsync<TParameters, TResult> : AbstractBaseCommand
{
    protected BaseCommandAsync(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {

    }
    protected abstract Task<ICommandResult<TResult>> OnExecuteAsync(TParameters parameters,
        CancellationToken cancellationToken);
    /// <summary>
    /// The token defaults to none, so callers without cancellation can pass only the parameters.
    /// </summary>
    public async Task<ICommandResult<TResult>> ExecuteAsync(TParameters parameters,
        CancellationToken cancellationToken = default)
    {
        if (!IsEnabled)
        {
            return BaseCommandSync<TResult>.CreateNoPermissionResult();
        }

        try
        {
            return await OnExecuteAsync(parameters, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
        catch (Exception e)
        {
            ErrorLogging(e);
            return BaseCommandSync<TResult>.CreateErrorResult(e);
        }
    }
}

/// <summary>
/// Parameterless variant exposed through IBaseCommandAsync&lt;TResult&gt;; callers pass only an
/// optional token.
/// </summary>
public abstract class BaseCommandAsync<TResult> : AbstractBaseCommand, IBaseCommandAsync<TResult>
{
    protected BaseCommandAsync(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {

    }
    protected abstract Task<ICommandResult<TResult>> OnExecuteAsync(
        CancellationToken cancellationToken);
    public async Task<ICommandResult<TResult>> ExecuteAsync(
        CancellationToken cancellationToken = default)
    {
        if (!IsEnabled)
        {
            return BaseCommandSync<TResult>.CreateNoPermissionResult();
        }

        try
        {
            return await OnExecuteAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
        catch (Exception e)
        {
            ErrorLogging(e);
            return BaseCommandSync<TResult>.CreateErrorResult(e);
        }
    }
}

public abstract class BaseCommandAsyncWithBaseResult<TParameters> : AbstractBaseCommand,
    IBaseCommandAsyncWithBaseResult<TParameters>
{
    protected BaseCommandAsyncWithBaseResult(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(
        logger, objectFactory)
    {

    }
    protected abstract Task<ICommandResultBase> OnExecuteAsync(TParameters parameters,
        CancellationToken cancellationToken);
    public async Task<ICommandResultBase> ExecuteAsync(TParameters parameters, CancellationToken cancellationToken = default)
    {
        if (!IsEnabled)
        {
            return BaseCommandSync.CreateNoPermissionResult();
        }

        try
        {
            // Unlike the other asynchronous bases, this awaits with ConfigureAwait(true), so the
            // continuation and any error handling resume on the captured synchronization context
            // when one exists.
            return await OnExecuteAsync(parameters, cancellationToken).ConfigureAwait(continueOnCapturedContext: true);
        }
        catch (Exception e)
        {
            ErrorLogging(e);
            return BaseCommandSync.CreateErrorResult(e);
        }
    }
}

/// <summary>
/// Parameterless variant returning a bare ICommandResultBase; denials and errors use the
/// non-generic factories.
/// </summary>
public abstract class BaseCommandAsync : AbstractBaseCommand, IBaseCommandAsync
{
    protected BaseCommandAsync(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {

    }
    protected abstract Task<ICommandResultBase> OnExecuteAsync(
        CancellationToken cancellationToken);
    public async Task<ICommandResultBase> ExecuteAsync(
        CancellationToken cancellationToken = default)
    {
        if (!IsEnabled)
        {
            return BaseCommandSync.CreateNoPermissionResult();
        }

        try
        {
            return await OnExecuteAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
        catch (Exception e)
        {
            ErrorLogging(e);
            return BaseCommandSync.CreateErrorResult(e);
        }
    }
}

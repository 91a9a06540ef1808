/*
 * Provides synchronous command bases whose Execute checks IsEnabled first, runs OnExecute only
 * when allowed, and turns any exception into a logged failed result instead of letting it escape.
 * The generic bases own the typed result factories and the non-generic BaseCommandSync owns the
 * untyped ones; both sets are internal and are reused by the asynchronous bases.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Commands;

public abstract class BaseCommandSync<TParameters, TResult> : AbstractBaseCommand, IBaseCommandSync<TParameters, TResult>
{
    protected BaseCommandSync(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {

    }
    /// <summary>
    /// Returns only the raw value; Execute wraps it as a success with an empty message, so an
    /// implementation can signal failure only by throwing.
    /// </summary>
    protected abstract TResult OnExecute(TParameters parameters);
    public ICommandResult<TResult> Execute(TParameters parameters)
    {
        if (!IsEnabled)
        {
            return BaseCommandSync<TResult>.CreateNoPermissionResult();
        }

        try
        {
            // For example, if OnExecute returns 5 the caller gets success true, an empty message
            // and 5; if it throws with message "x" the caller gets success false, "x" and
            // default(TResult).
            return new CommandResult<TResult>(success: true, string.Empty, OnExecute(parameters));
        }
        catch (Exception e)
        {
            ErrorLogging(e);
            return BaseCommandSync<TResult>.CreateErrorResult(e);
        }
    }
}

public abstract class BaseCommandSync<TResult> : AbstractBaseCommand, IBaseCommandSync<TResult>
{
    protected BaseCommandSync(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
    }

    protected abstract TResult OnExecute();

    public ICommandResult<TResult> Execute()
    {
        if (!IsEnabled)
        {
            return CreateNoPermissionResult();
        }

        try
        {
            return new CommandResult<TResult>(success: true, string.Empty, OnExecute());
        }
        catch (Exception e)
        {
            ErrorLogging(e);
            return CreateErrorResult(e);
        }
    }

    /// <summary>
    /// Uses the exception's Message as is; unlike the non-generic factory it does not look for an
    /// IUserFriendlyException reason.
    /// </summary>
    internal static CommandResult<TResult> CreateErrorResult(Exception e)
    {
        return new CommandResult<TResult>(success: false, e.Message, result: default);
    }

    internal static CommandResult<TResult> CreateNoPermissionResult()
    {
        return new CommandResult<TResult>(success: false, LiteralsResx.USER_HAS_NO_PERMISSIONS, result: default);
    }
}

public abstract class BaseCommandSyncWithBaseResult<TParameters> : AbstractBaseCommand,
    IBaseCommandSyncWithBaseResult<TParameters>
{
    protected BaseCommandSyncWithBaseResult(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(
        logger, objectFactory)
    {
    }
    /// <summary>
    /// Here the implementation returns the complete result, so it chooses the message of a success
    /// or a handled failure; only thrown exceptions are converted.
    /// </summary>
    protected abstract ICommandResultBase OnExecute(TParameters parameters);

    public ICommandResultBase Execute(TParameters parameters)
    {
        if (!IsEnabled)
        {
            return BaseCommandSync.CreateNoPermissionResult();
        }

        try
        {
            return OnExecute(parameters);
        }
        catch (Exception e)
        {
            ErrorLogging(e);
            return BaseCommandSync.CreateErrorResult(e);
        }
    }
}

public abstract class BaseCommandSync : AbstractBaseCommand, IBaseCommandSync
{
    protected BaseCommandSync(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
    }

    protected abstract ICommandResultBase OnExecute();

    public ICommandResultBase Execute()
    {
        if (!IsEnabled)
        {
            return CreateNoPermissionResult();
        }

        try
        {
            return OnExecute();
        }
        catch (Exception e)
        {
            ErrorLogging(e);
            return CreateErrorResult(e);
        }
    }

    internal static CommandResult CreateErrorResult(Exception e)
    {
        // If the exception implements IUserFriendlyException and its Reason is not null, that
        // reason becomes the message; otherwise the exception's own Message is used.
        string msg = (e as IUserFriendlyException)?.Reason ?? e.Message;
        return new CommandResult(success: false, msg);
    }

    internal static CommandResult CreateNoPermissionResult()
    {
        return new CommandResult(success: false, message: LiteralsResx.USER_HAS_NO_PERMISSIONS);
    }
}

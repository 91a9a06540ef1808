/*
 * Logs out locally by asking the main view model to try closing its current content. The restart
 * command is handed over as the action to run on close. The command reports success once
 * TryCloseAsync returns.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Commands;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class LogoutLocalCommand(IColibriLoggerSingleton                          logger,
                                IRestartCommand                                  restartCommand,
                                IObjectFactory objectFactory)
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>(logger, objectFactory), ITryLogoutCommand
{

    #region IMainMenuCommand Members

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.LogoutLocalColibriCommand;

    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // The restart is wrapped in a callback, so when and whether it runs is decided by
        // TryCloseAsync. The same token is passed to both calls.
        await parameters.TryCloseAsync(async () => await restartCommand.ExecuteAsync(cancellationToken), cancellationToken);

        // Success is returned regardless of whether the callback was invoked.
        return new CommandResult(true, string.Empty);
    }
    #endregion
}

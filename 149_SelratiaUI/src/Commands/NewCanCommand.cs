/*
 * Opens a new can in the main view. It awaits a loading-animation delay of 500 on the main view
 * model, then asks the main controller to show the new-can view, and always reports success.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewCanCommand(IColibriLoggerSingleton                          logger,
                           IMainControllerPoco                              mainController,
                           IObjectFactory objectFactory)
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel> (logger, objectFactory), INewCanCommand
{

    #region IMainMenuCommand Members

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewCanColibriCommand;

    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) returns to the captured context before the controller is called.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        // This runs only after the delay finishes.
        mainController.ToCanNew();

        // Success is returned without checking the controller call.
        return new CommandResult(true, string.Empty);
    }
    #endregion
}

/*
 * Opens a new colorant set. The menu caption is the localized literal passed through the
 * white-label service. Execution awaits a loading-animation delay of 500 on the main view model,
 * then asks the main controller to navigate, and returns success.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Commands;

public class NewColorantSetCommand(IColibriLoggerSingleton          logger,
                                   IMainControllerPoco              mainController,
                                   IWhiteLabelService               whiteLabelService,
                                   IObjectFactory objectFactory)
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>(logger, objectFactory), INewColorantSetCommand
{

    #region IMainMenuCommand Members

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewColorantSetColibriCommand;

    /// <summary>
    /// This is evaluated on each read, so it always reflects the white-label service's current
    /// output.
    /// </summary>
    public override string DisplayName =>
        whiteLabelService.Whiten(LiteralsResx.NewColorantSet);

    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) brings execution back to the captured context before the controller
        // call.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        // This is reached only after the delay has completed.
        mainController.ToNewColorantSet();

        // Always success; the controller call is not checked.
        return new CommandResult(true, string.Empty);
    }

    #endregion
}

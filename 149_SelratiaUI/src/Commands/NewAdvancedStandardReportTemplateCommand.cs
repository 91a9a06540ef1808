/*
 * Opens the editor for a new advanced standard report template. The main view model first runs a
 * loading-animation delay of 500, then the main controller performs the navigation, and success is
 * always returned.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewAdvancedStandardReportTemplateCommand(IColibriLoggerSingleton logger,
                                                       IMainControllerPoco mainController,
                                                       IObjectFactory objectFactory)

    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>(logger, objectFactory), INewAdvancedStandardReportTemplateCommand
{

    #region IMainMenuCommand Members

    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.NewAdvancedStandardReportTemplateColibriCommand;

    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) keeps the following controller call on the caller's captured
        // context.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        // Navigation waits for the delay, so the animation appears before the view switch.
        mainController.ToNewAdvancedStandardReportTemplate();

        // No outcome from the controller is checked here.
        return new CommandResult(true, string.Empty);
    }

    #endregion
}

/*
 * Opens the editor for a new advanced job report template from the main menu. It first awaits a
 * loading-animation delay of 500 on the main view model, then asks the main controller to
 * navigate, and always reports success.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewAdvancedJobReportTemplateCommand(IColibriLoggerSingleton                                  logger,
                                                 IMainControllerPoco                                       mainController,
                                                 IObjectFactory objectFactory)

    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>(logger, objectFactory), INewAdvancedJobReportTemplateCommand
{

    #region IMainMenuCommand Members

    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.NewAdvancedJobReportTemplateColibriCommand;

    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) resumes on the captured context, so the controller call below runs
        // on the caller's context.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        // Navigation starts only after the delay has completed, so the loading animation is shown
        // before the view changes.
        mainController.ToNewAdvancedJobReportTemplate();

        // Nothing from the controller call is checked; the result is always success.
        return new CommandResult(true, string.Empty);
    }

    #endregion
}

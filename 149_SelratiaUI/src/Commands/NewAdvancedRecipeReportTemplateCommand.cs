/*
 * Opens the editor for a new advanced recipe report template. It awaits a loading-animation delay
 * of 500 on the main view model, then lets the main controller navigate, and returns success
 * without checking anything.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewAdvancedRecipeReportTemplateCommand(IColibriLoggerSingleton     logger,
                                                    IMainControllerPoco          mainController,
                                                    IObjectFactory objectFactory)

    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>(logger, objectFactory), INewAdvancedRecipeReportTemplateCommand
{

    #region IMainMenuCommand Members

    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.NewAdvancedRecipeReportTemplateColibriCommand;

    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // This resumes on the captured context, so the controller call runs where the command was
        // started.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        // This runs only after the delay task has completed.
        mainController.ToNewAdvancedRecipeReportTemplate();

        // Always success; the controller call yields nothing to inspect.
        return new CommandResult(true, string.Empty);
    }

    #endregion
}

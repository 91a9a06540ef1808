/*
 * Opens the recipe report template editor. It awaits the artificial loading-animation delay on the
 * given main view model, then tells the main controller to navigate to the editor. It returns a
 * successful result with an empty message.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class EditRecipeReportTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IEditRecipeReportTemplateCommand
{
    private readonly IMainControllerPoco mainController;

    public EditRecipeReportTemplateCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }
    
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditRecipeReportTemplateColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) resumes on the captured context, so the navigation call after the
        // delay runs there.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToEditRecipeReportTemplate();

        return new CommandResult(true, "");
    }
}

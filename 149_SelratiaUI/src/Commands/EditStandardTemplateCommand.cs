/*
 * Opens the standard template editor. It awaits the artificial loading-animation delay on the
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

/// <summary>
/// The primary constructor parameter mainController is captured by the class and used directly in
/// OnExecuteAsync, so no field is declared for it.
/// </summary>
public class EditStandardTemplateCommand(
    IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>(logger, objectFactory),
        IEditStandardTemplateCommand
{
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditStandardTemplateColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) resumes on the captured context, so the navigation call after the
        // delay runs there.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToEditStandardTemplate();
        return new CommandResult(true, "");
    }
}

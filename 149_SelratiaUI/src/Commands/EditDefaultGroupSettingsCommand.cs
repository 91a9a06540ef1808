/*
 * Main-menu command that shows the administration main view model, with IsEnabled fixed at false.
 * Execution creates the view model from the object factory and makes it current on the passed
 * provider. Only then does it await the view model's initialization before reporting success.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Administration.ViewModels;
using Selratia.Ui.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands;

public class EditDefaultGroupSettingsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
    IMainMenuCommand
{
    /// <summary>
    /// Stored here as well as being passed to the base constructor, so that OnExecuteAsync can
    /// create the view model.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    public EditDefaultGroupSettingsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        var viewModel = objectFactory.Create<AdministrationMainViewModel>();
        // The view model becomes current before InitializeAsync runs. If initialization throws, it
        // stays current and no success result is returned.
        await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);
        await viewModel.InitializeAsync().ConfigureAwait(false);
        return CommandResult.CreateSuccessCommandResult();
    }

    public override bool IsEnabled => false;

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditDefaultGroupSettingsCommand;
}

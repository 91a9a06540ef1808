/*
 * Shows a new ink match ticket screen. The view model is created through the object factory and
 * set as the current view model of the main view model passed in, and success is returned once
 * that call completes.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.WebMatching.ViewModels;

namespace Selratia.Ui.Commands;

public class NewInkMatchTicketCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel> , IMainMenuCommand
{
    private readonly IObjectFactory objectFactory;

    public NewInkMatchTicketCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewInkMatchTicketCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // The view model is requested from the factory on each execution, so the command itself
        // keeps no ticket state between runs.
        var inkMatchTicketViewModel = objectFactory.Create<NewInkMatchTicketViewModel>();

        await parameters.SetCurrentViewModelAsync(inkMatchTicketViewModel, cancellationToken).ConfigureAwait(false);

        return CommandResult.CreateSuccessCommandResult();
    }
}

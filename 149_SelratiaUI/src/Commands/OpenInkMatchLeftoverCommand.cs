/*
 * Displays the ink-match leftover view by building a fresh view model from the object factory and
 * making it current on the modal-stack and main view model. Success follows once that asynchronous
 * switch has finished.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using Selratia.Ui.WebMatching.ViewModels;

namespace Selratia.Ui.Commands;

public class OpenInkMatchLeftoverCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly IObjectFactory objectFactory;

    public OpenInkMatchLeftoverCommand(
        IColibriLoggerSingleton logger,
        IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Associates this command with its ColibriCommandType value.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenInkMatchLeftover;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        InkMatchLeftoverViewModel viewModel = objectFactory.Create<InkMatchLeftoverViewModel>();
        // Execution continues only after the switch completes; ConfigureAwait(false) leaves the
        // following return on any thread.
        await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);

        return CommandResult.CreateSuccessCommandResult();
    }
}

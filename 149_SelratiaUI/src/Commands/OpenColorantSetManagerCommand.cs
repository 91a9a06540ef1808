/*
 * Replaces the main content with a colorant set manager view model obtained from the object
 * factory, then reports success. The cancellation token is passed through to the view switch.
 * Unlike the controller-based open commands, no loading delay and no main controller are involved.
 */
namespace Selratia.Ui.Commands;

using System.Threading;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.WebMatching.ViewModels;

public class OpenColorantSetManagerCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand {
	private readonly IObjectFactory objectFactory;

	public OpenColorantSetManagerCommand(
		IColibriLoggerSingleton logger,
		IObjectFactory objectFactory
	) : base(logger, objectFactory) {
		this.objectFactory = objectFactory;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenColorantSetManagerCommand;

	protected override async Task<ICommandResultBase> OnExecuteAsync(
		IModalStackProviderAndMainViewModel parameters,
		CancellationToken cancellationToken
	) {
		// The view model comes from the object factory, so its dependencies are resolved there
		// rather than injected into this command.
		var colorantSetManagerViewModel = this.objectFactory.Create<ColorantSetManagerViewModel>();

		await parameters.SetCurrentViewModelAsync(colorantSetManagerViewModel, cancellationToken).ConfigureAwait(false);

		return CommandResult.CreateSuccessCommandResult();
	}
}

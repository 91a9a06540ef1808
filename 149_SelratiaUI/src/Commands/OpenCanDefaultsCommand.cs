/*
 * Switches the main window to the defaults editor through the main controller. The shared
 * artificial loading delay is awaited first on the parameters, which here are the main view model
 * itself. The result is a success with an empty message, because the void controller call gives
 * nothing to check.
 */
namespace Selratia.Ui.Commands;

using System.Threading;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

public class OpenCanDefaultsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenCanDefaultsCommand {
	private readonly IMainControllerPoco mainController;

	public OpenCanDefaultsCommand(
		IColibriLoggerSingleton logger,
		IMainControllerPoco mainController,
		IObjectFactory objectFactory
	) : base(logger, objectFactory) {
		this.mainController = mainController;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenCanDefaultsColibriCommand;

	protected override async Task<ICommandResultBase> OnExecuteAsync(
		IModalStackProviderAndMainViewModel parameters,
		CancellationToken cancellationToken
	) {
		// ConfigureAwait(true) keeps the ToCanDefaults call below on the caller's synchronization
		// context.
		await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

		this.mainController.ToCanDefaults();

		return new CommandResult(true, string.Empty);
	}
}

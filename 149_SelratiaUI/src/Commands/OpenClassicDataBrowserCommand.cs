/*
 * Sends the main controller to its ToBrowseWorkingDB view. The artificial loading delay on the
 * parameters, which are the main view model, is awaited first. A success result with an empty
 * message is then returned, because nothing from the navigation is checked.
 */
namespace Selratia.Ui.Commands;

using System.Threading;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

public class OpenClassicDataBrowserCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenClassicDataBrowserCommand {
	private readonly IMainControllerPoco mainController;

	public OpenClassicDataBrowserCommand(
		IColibriLoggerSingleton logger,
		IMainControllerPoco mainController,
		IObjectFactory objectFactory
	) : base(logger, objectFactory) {
		this.mainController = mainController;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenClassicDataBrowserColibriCommand;

	protected override async Task<ICommandResultBase> OnExecuteAsync(
		IModalStackProviderAndMainViewModel parameters,
		CancellationToken cancellationToken
	) {
		// Resuming on the captured context keeps the controller navigation on the caller's
		// synchronization context.
		await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

		this.mainController.ToBrowseWorkingDB();

		return new CommandResult(true, string.Empty);
	}
}

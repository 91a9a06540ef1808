/*
 * Opens the editing view for the entity whose Oid arrives in the parameters. It does this by
 * handing the Oid to the main controller rather than building a view model here. The main view
 * model's artificial loading delay is awaited first, and success is reported once the controller
 * call returns.
 */
namespace Selratia.Ui.Commands;

using System.Threading;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

public class OpenCanDataCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenCanDataCommand {
	private readonly IMainControllerPoco mainController;

	public OpenCanDataCommand(
		IColibriLoggerSingleton logger,
		IMainControllerPoco mainController,
		IObjectFactory objectFactory
	) : base(logger, objectFactory) {
		this.mainController = mainController;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenCanDataColibriCommand;

	protected override async Task<ICommandResultBase> OnExecuteAsync(
		IOpenEntityCommandParameters parameters,
		CancellationToken cancellationToken
	) {
		// ConfigureAwait(true) resumes on the captured context, so the controller navigation below
		// runs on the caller's synchronization context.
		await parameters.MainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

		this.mainController.ToCanEdit(parameters.Oid);

		return CommandResult.CreateSuccessCommandResult();
	}
}

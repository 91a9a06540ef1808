/*
 * Opens an existing colorant set for editing by passing the Oid from the parameters to the main
 * controller. The main view model's loading delay is awaited first, and success is reported once
 * the controller call returns.
 */
namespace Selratia.Ui.Commands;

using System.Threading;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

public class OpenColorantSetCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenColorantSetCommand {
	private readonly IMainControllerPoco mainController;
	private readonly IWhiteLabelService whiteLabelService;

	public OpenColorantSetCommand(
		IColibriLoggerSingleton logger,
		IMainControllerPoco mainController,
		IWhiteLabelService whiteLabelService,
		IObjectFactory objectFactory
	) : base(logger, objectFactory) {
		this.mainController = mainController;
		this.whiteLabelService = whiteLabelService;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenColorantSetColibriCommand;

	/// <summary>
	/// The label is the localized OpenColorantSet literal, passed through the white-label service's
	/// Whiten.
	/// </summary>
	public override string? DisplayName => this.whiteLabelService.Whiten(LiteralsResx.OpenColorantSet);

	protected override async Task<ICommandResultBase> OnExecuteAsync(
		IOpenEntityCommandParameters parameters,
		CancellationToken cancellationToken
	) {
		// ConfigureAwait(true) makes ToEditColorantSet run on the caller's synchronization
		// context.
		await parameters.MainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

		this.mainController.ToEditColorantSet(parameters.Oid);

		return CommandResult.CreateSuccessCommandResult();
	}
}

/*
 * Opens a colormatch template for editing through the main controller, using the Oid from the
 * parameters. Like the other controller-based open commands, it awaits the main view model's
 * loading delay before navigating, then reports success.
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

public class OpenColormatchTemplateCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenColormatchTemplateCommand {
	private readonly IMainControllerPoco mainController;
	private readonly IWhiteLabelService whiteLabelService;

	public OpenColormatchTemplateCommand(
		IColibriLoggerSingleton logger,
		IMainControllerPoco mainController,
		IWhiteLabelService whiteLabelService,
		IObjectFactory objectFactory
	) : base(logger, objectFactory) {
		this.mainController = mainController;
		this.whiteLabelService = whiteLabelService;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenColormatchTemplateColibriCommand;

	/// <summary>
	/// The label reuses the localized OpenRecipe literal, whitened by the white-label service,
	/// rather than a template-specific text.
	/// </summary>
	public override string? DisplayName => this.whiteLabelService.Whiten(LiteralsResx.OpenRecipe);

	protected override async Task<ICommandResultBase> OnExecuteAsync(
		IOpenEntityCommandParameters parameters,
		CancellationToken cancellationToken
	) {
		// Resuming on the captured context keeps ToEditCMTemplate on the caller's synchronization
		// context.
		await parameters.MainViewModel.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

		this.mainController.ToEditCMTemplate(parameters.Oid);

		return CommandResult.CreateSuccessCommandResult();
	}
}

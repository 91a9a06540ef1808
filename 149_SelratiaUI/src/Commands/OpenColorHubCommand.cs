/*
 * Shows the ColorHub package tool as the main content, but only after any background sub-process
 * startup has finished. The user state's last external path is cleared first. If the rich client
 * exposes a startup task, that task is awaited, and a failed result with a localized message comes
 * back when the ColorHub frontend is still not running. With no task present, the running check is
 * skipped and the view is shown directly.
 */
namespace Selratia.Ui.Commands;

using System.Threading;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorHubPackageTool.ViewModels;
using Selratia.Ui.Interfaces;

public class OpenColorHubCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand {
	private readonly IObjectFactory objectFactory;

	public OpenColorHubCommand(
		IColibriLoggerSingleton logger,
		IObjectFactory objectFactory
	) : base(logger, objectFactory) {
		this.objectFactory = objectFactory;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenColorHubCommand;

	protected override async Task<ICommandResultBase> OnExecuteAsync(
		IModalStackProviderAndMainViewModel parameters,
		CancellationToken cancellationToken
	) {
		var userState = this.objectFactory.Create<IUserState>();
		userState.ExternalUrlLastPath = "";

		var applicationRichClient = this.objectFactory.Create<IApplicationRichClient>();
		// A null task means there is nothing to wait for, so the ColorHubFrontendRunning flag is
		// not consulted at all.
		if (applicationRichClient.NotRequiredForLoginSubProcessTasks != null) {
			await applicationRichClient.NotRequiredForLoginSubProcessTasks.ConfigureAwait(false);

			if (!applicationRichClient.ColorHubFrontendRunning) {
				return CommandResult.CreateFailedCommandResult(LiteralsResx.CouldNotStartRequiredSubProcesses);
			}
		}

		var colorHubPackageToolViewModel = this.objectFactory.Create<ColorHubPackageToolViewModel>();

		// The cancellation token reaches only this view switch; the earlier await on the startup
		// task does not observe it.
		await parameters.SetCurrentViewModelAsync(colorHubPackageToolViewModel, cancellationToken).ConfigureAwait(false);

		return CommandResult.CreateSuccessCommandResult();
	}
}

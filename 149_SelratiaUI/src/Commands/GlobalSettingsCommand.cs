/*
 * Opens global settings as the current view inside a GlobalSettingsContext scope. A fresh view
 * model is created, initialized asynchronously and made current, and then it receives its
 * secondary menu with a cog icon, the general module and a localized title.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.GlobalSettings.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;

namespace Selratia.Ui.Commands
{
	public class GlobalSettingsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
	{
		private readonly IObjectFactory objectFactory;

		public GlobalSettingsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
		{
			this.objectFactory = objectFactory;
		}

		public override ColibriCommandType ColibriCommandType => ColibriCommandType.GlobalSettingsColibriCommand;

		protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
		{
			// The context is disposed when this method returns, so it covers initialization and
			// navigation but not later interaction with the view.
			using (new GlobalSettingsContext())
			{
				var globalSettingsViewModel = objectFactory.Create<GlobalSettingsViewModel>();
				await globalSettingsViewModel.InitAsync().ConfigureAwait(false);
				// InitAsync completes first, so the view becomes current only in its initialized
				// state; the secondary menu is set after that.
				await parameters.SetCurrentViewModelAsync(globalSettingsViewModel, cancellationToken).ConfigureAwait(false);
				globalSettingsViewModel.SetSecondaryMenu("fas fa-cog", SecondaryMenuModuleEnum.SecondaryMenuGeneral, LiteralsResx.GlobalSettings);

				return CommandResult.CreateSuccessCommandResult();
			}
		}
	}
}

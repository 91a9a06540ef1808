/*
 * Opens the file-download user settings: each execution creates a fresh settings view model
 * through the object factory, initializes it and returns it.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Settings.UserSettings.FileDownloadSettings.ViewModels;

namespace Selratia.Ui.Commands
{
	public class FileDownloadSettingsCommand : BaseCommandSync<FileDownloadSettingsViewModel>, IUserSettingsCommand<FileDownloadSettingsViewModel>
	{
		private readonly IObjectFactory objectFactory;

		public FileDownloadSettingsCommand(IColibriLoggerSingleton logger,
		                                   IObjectFactory objectFactory) : base(logger, objectFactory)
		{
			this.objectFactory = objectFactory;
		}

		public override ColibriCommandType ColibriCommandType => ColibriCommandType.FileDownloadSettingsCommand;

		protected override FileDownloadSettingsViewModel OnExecute()
		{
			// A new instance is created on every call, so no state carries over between
			// executions.
			var fileDownloadSettingsViewModel = objectFactory.Create<FileDownloadSettingsViewModel>();
			fileDownloadSettingsViewModel.Initialize();
			return fileDownloadSettingsViewModel;
		}
	}
}

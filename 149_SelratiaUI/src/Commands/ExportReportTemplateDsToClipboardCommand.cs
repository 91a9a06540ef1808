/*
 * Copies selected report-template preview elements to the clipboard as a string from a context
 * menu. CanExecute and OnExecuteAsync both run the same IsCopyAllowed gate. That gate checks the
 * enabled flag, a non-empty selection, and whether the first item is a report-settings preview.
 * When the gate passes, the Oids of all selected items go to the export service, and the string it
 * returns is written through the clipboard helper. Errors reported by the export service are
 * routed through ErrorHandler to an error toast on the main view model.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
	public class ExportReportTemplateDsToClipboardCommand : BaseCommandAsyncWithBaseResult<ExportReportTemplateDsToClipboardCommandParameters>, IContextMenuCommand<ExportReportTemplateDsToClipboardCommandParameters>
	{
		private readonly IColibriLogger logger;
		private readonly IClipboardHelper clipboardHelper;
		private readonly IReportTemplateDsExportToClipboard reportTemplateDsExportToClipboard;

		public ExportReportTemplateDsToClipboardCommand(IColibriLoggerSingleton logger,
			IClipboardHelper clipboardHelper,
		    IReportTemplateDsExportToClipboard reportTemplateDsExportToClipboard,
		    Framework.DependencyInjection.IObjectFactory objectFactory)
			: base(logger, objectFactory)
		{
			this.logger = logger;
			this.clipboardHelper = clipboardHelper;
			this.reportTemplateDsExportToClipboard = reportTemplateDsExportToClipboard;
		}

		/// <summary>
		/// Only the success flag is used here, so the failure message is dropped when the menu
		/// entry is enabled or disabled.
		/// </summary>
		public bool CanExecute(ExportReportTemplateDsToClipboardCommandParameters contextMenuParameters)
		{
			return IsCopyAllowed(contextMenuParameters).Success;
		}

		/// <summary>
		/// The checks run in order: disabled command, then null or empty items, then a first item
		/// that is not IPreviewReportSettings. Only the first item's type is checked, so later
		/// items of other types still pass. Any exception is logged and returned as a failed result
		/// with the error literal instead of being thrown.
		/// </summary>
		private CommandResult IsCopyAllowed(ExportReportTemplateDsToClipboardCommandParameters contextMenuParameters)
		{
			try
			{
				if (!IsEnabled)
				{
					return CommandResult.CreateFailedCommandResult(LiteralsResx.NOT_ENOUGH_PERMISSIONS);
				}

				if (contextMenuParameters.Items == null || contextMenuParameters.Items.Count == 0)
				{
					return new CommandResult(false, LiteralsResx.INVALID);
				}

				if (contextMenuParameters.Items.FirstOrDefault() is not Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewReportSettings)
				{
					return new CommandResult(false, LiteralsResx.INVALID);
				}

				return CommandResult.CreateSuccessCommandResult();
			}
			catch (Exception ex)
			{
				logger.Error("CanExecute CopyCommand", ex);
				return new CommandResult(false, LiteralsResx.ERROR);
			}
		}

		/// <summary>
		/// The gate is re-run so a direct execution without CanExecute is still refused, and the
		/// failed result passes back unchanged with its message. The work is synchronous, and each
		/// result is wrapped in a completed task.
		/// </summary>
		protected override Task<ICommandResultBase> OnExecuteAsync(ExportReportTemplateDsToClipboardCommandParameters parameters, CancellationToken cancellationToken)
		{
			var isAllowed = IsCopyAllowed(parameters);
			if (!isAllowed.Success)
			{
				return Task.FromResult((ICommandResultBase)isAllowed);
			}

			if (parameters.Items.FirstOrDefault() == null)
			{
				return Task.FromResult((ICommandResultBase)CommandResult.CreateFailedCommandResult(LiteralsResx.EMPTY));
			}

			var mainViewModel = parameters.MainViewModel;
			// Every item's Oid is exported, not only the first. The callback captures the main
			// view model so that export errors surface as a toast.
			var reportString = this.reportTemplateDsExportToClipboard.Copy(parameters.Items.Select(i => i.Oid).ToList(), (e) => ErrorHandler(mainViewModel, e));
			clipboardHelper.WriteToClipboard(reportString);

			return Task.FromResult((ICommandResultBase)CommandResult.CreateSuccessCommandResult());
		}

		/// <summary>
		/// Shows an error toast of the server-exception message type and hands the exception to the
		/// view model.
		/// </summary>
		private void ErrorHandler(IMainViewModel mainViewModel, Exception exception)
		{
			mainViewModel.ShowMessage(
				LiteralsResx.Failed,
				LiteralsResx.ERROR,
				ToastModel.ToastrTypeEnum.Error,
				ToastModel.ToastrMessageTypeEnum.ServerException,
				exception);
		}

		public override ColibriCommandType ColibriCommandType => ColibriCommandType.ExportReportTemplateDsToClipboardCommand;
	}

	/// <summary>
	/// Supplies the selection for the gate and export, and the main view model for error toasts.
	/// </summary>
	public class ExportReportTemplateDsToClipboardCommandParameters : ContextMenuParameters
	{
		public ExportReportTemplateDsToClipboardCommandParameters(
			IMainViewModel mainViewModel,
			IReadOnlyCollection<Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewElement> items)
		{
			this.MainViewModel = mainViewModel;
			Items = items;
		}
		public IMainViewModel MainViewModel { get; }
		public IReadOnlyCollection<Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewElement> Items { get; }
	}
}

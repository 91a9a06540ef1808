/*
 * Pastes report template data from clipboard text into a folder through the report template paste
 * service. IsPasteAllowed requires the command to be enabled, a non-empty folder Oid and clipboard
 * text that starts with a fixed marker string. OnExecuteAsync runs the same checks again before
 * pasting. The paste service receives three callbacks: an overwrite question answered through the
 * message box, a rename question that is always answered Yes, and an error handler that shows a
 * message on the main view model.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

using ObriLin.Core.MessageBox;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
	public class PasteReportTemplateDsFromClipboardCommand : BaseCommandAsyncWithBaseResult<PasteReportTemplateDsFromClipboardCommandParameters>,
		IContextMenuCommand<PasteReportTemplateDsFromClipboardCommandParameters>
	{
		private readonly IColibriLogger logger;
		private readonly IClipboardHelper clipboardHelper;
		private readonly IReportTemplateDsPaste reportTemplateDsPaste;

		public PasteReportTemplateDsFromClipboardCommand(
			IColibriLoggerSingleton logger,
			IClipboardHelper clipboardHelper,
			IReportTemplateDsPaste reportTemplateDsPaste,
			IObjectFactory objectFactory) : base(logger, objectFactory)
		{
			this.logger = logger;
			this.clipboardHelper = clipboardHelper;
			this.reportTemplateDsPaste = reportTemplateDsPaste;
		}

		public bool CanExecute(PasteReportTemplateDsFromClipboardCommandParameters contextMenuParameters)
		{
			return IsPasteAllowed(contextMenuParameters).Success;
		}

		/// <summary>
		/// There is no folder type check here. A non-matching prefix fails with INVALID, the same
		/// text used for an empty folder Oid. Exceptions are logged and turned into a failed ERROR
		/// result.
		/// </summary>
		private CommandResult IsPasteAllowed(PasteReportTemplateDsFromClipboardCommandParameters contextMenuParameters)
		{
			try
			{
				// Validate context-menu/parameters.
				if (!IsEnabled)
				{
					return CommandResult.CreateFailedCommandResult(LiteralsResx.NOT_ENOUGH_PERMISSIONS);
				}

				if (contextMenuParameters.FolderOid == Guid.Empty)
				{
					return CommandResult.CreateFailedCommandResult(LiteralsResx.INVALID);
				}

				string stringifiedContent = clipboardHelper.GetTextFromClipboard();

				if (string.IsNullOrWhiteSpace(stringifiedContent))
				{
					return CommandResult.CreateFailedCommandResult(LiteralsResx.EMPTY);
				}

				if (!stringifiedContent.StartsWith("{482A8B21-D4F7-454B-9732-9DCD910A053F}"))
				{
					return CommandResult.CreateFailedCommandResult(LiteralsResx.INVALID);
				}

				return CommandResult.CreateSuccessCommandResult();
			}
			catch (Exception exception)
			{
				logger.Error("CanExecute CopyCommand", exception);

				return new CommandResult(false, LiteralsResx.ERROR);
			}
		}

		protected override async Task<ICommandResultBase> OnExecuteAsync(PasteReportTemplateDsFromClipboardCommandParameters parameters, CancellationToken cancellationToken)
		{
			// Repeating the checks here means that a context menu opened earlier, or a clipboard
			// that has changed since then, returns the failure result instead of pasting.
			CommandResult isPasteAllowed = IsPasteAllowed(parameters);

			if (!isPasteAllowed.Success)
			{
				return isPasteAllowed;
			}

			var folderOid = parameters.FolderOid;
			IMainViewModel mainViewModel = parameters.MainViewModel;
			RamphastosMessageBox messageBox = parameters.MessageBox;
			string textFromClipboard = clipboardHelper.GetTextFromClipboard();

			// One token source is created before Paste and shared by every overwrite question. The
			// DefaultTimeOut therefore counts from this point for all questions together, not
			// separately for each question.
			CancellationTokenSource cts = new CancellationTokenSource(MessageBoxConstants.DefaultTimeOut);

			reportTemplateDsPaste.Paste(
				textFromClipboard,
				folderOid, 
				new OverrideYesAllYesNoQuestionSaveAnswer(message =>
				{
					// Blocks the paste thread, polling every 200 ms until the message box callback
					// stores the converted answer. It throws OperationCanceledException once the
					// shared timeout has passed.
					OverrideSaveAnswerTuple? tuple = null;

					messageBox.Show(message, LiteralsResx.INFORMATION, MessageBoxButtons.YesNo, m =>
					{
						tuple = new OverrideSaveAnswerTuple(ButtonAnswer.Convert(m), false);
					});

					while (tuple == null)
					{
						Thread.Sleep(200);
						cts.Token.ThrowIfCancellationRequested();
					}

					return tuple;
				}),  
				new OverrideCancelAllRenameQuestionSaveAnswer((_, _) => new OverrideSaveAnswerRenameTuple(ButtonAnswerEnum.Yes, false)),
				new OverrideFatalError(e => { ErrorHandler(mainViewModel, e); })
			);

			return new CommandResult(true, string.Empty);
		}

		/// <summary>
		/// Errors are shown with the Information toast type, in a toast that does not close by
		/// itself.
		/// </summary>
		private void ErrorHandler(IMainViewModel mainViewModel, Exception exception)
		{
			mainViewModel.ShowMessage(LiteralsResx.Failed, LiteralsResx.ERROR, Selratia.Domain.Constants.ToastModel.ToastrTypeEnum.Information,
				Selratia.Domain.Constants.ToastModel.ToastrMessageTypeEnum.doesNotClose, exception);
		}

		public override ColibriCommandType ColibriCommandType => ColibriCommandType.PasteReportTemplateDsFromClipboardCommand;
	}
}

/*
 * Pastes recipe data from clipboard text into a result folder through the recipe paste service.
 * CanExecute runs IsPasteAllowed, which requires the command to be enabled, a non-empty folder
 * Oid, a Result folder and non-blank clipboard text. OnExecuteAsync passes the text and the folder
 * to the paste service together with two callbacks. One asks the user, through a modal
 * Yes/No/Cancel dialog, whether an existing recipe may be overwritten; the other shows failures as
 * an error message.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
	public class PasteRecipeDsFromClipboardCommand : BaseCommandAsyncWithBaseResult<PasteRecipeDsFromClipboardCommandParameters>, IContextMenuCommand<PasteRecipeDsFromClipboardCommandParameters>
	{
		private readonly IColibriLogger logger;
		private readonly IClipboardHelper clipboardHelper;
		private readonly IRecipeDsPaste recipeDsPaste;

		public PasteRecipeDsFromClipboardCommand(
			IColibriLoggerSingleton logger,
			IClipboardHelper clipboardHelper,
			IRecipeDsPaste recipeDsPaste,
			IObjectFactory objectFactory) : base(logger, objectFactory)
		{
			this.logger = logger;
			this.clipboardHelper = clipboardHelper;
			this.recipeDsPaste = recipeDsPaste;
		}

		public bool CanExecute(PasteRecipeDsFromClipboardCommandParameters contextMenuParameters)
		{
			return IsPasteAllowed(contextMenuParameters).Success;
		}

		/// <summary>
		/// The checks run in order, and the first failure's message is returned. Any exception
		/// thrown by these checks is logged and turned into a failed result with the ERROR text, so
		/// CanExecute yields false instead of throwing.
		/// </summary>
		private CommandResult IsPasteAllowed(PasteRecipeDsFromClipboardCommandParameters contextMenuParameters)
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

				if (contextMenuParameters.FolderType != FolderType.Result)
				{
					return CommandResult.CreateFailedCommandResult(LiteralsResx.NOT_APPLICABLE);
				}

				string stringifiedContent = clipboardHelper.GetTextFromClipboard();

				if (string.IsNullOrWhiteSpace(stringifiedContent))
				{
					return CommandResult.CreateFailedCommandResult(LiteralsResx.EMPTY);
				}

				return CommandResult.CreateSuccessCommandResult();
			}
			catch (Exception exception)
			{
				logger.Error("CanExecute PasteRecipeDsFromClipboardCommand", exception);

				return new CommandResult(false, LiteralsResx.ERROR);
			}
		}

		/// <summary>
		/// The clipboard text is read again here. The returned result is success whenever Paste
		/// returns without throwing; failures reported through the fatal-error callback appear only
		/// as a message.
		/// </summary>
		protected override async Task<ICommandResultBase> OnExecuteAsync(PasteRecipeDsFromClipboardCommandParameters parameters, CancellationToken cancellationToken)
		{
			recipeDsPaste.Paste(
				clipboardHelper.GetTextFromClipboard(), 
				parameters.FolderOid, 
				new OverrideYesAllYesNoQuestionSaveAnswer (message =>
				{
					// This callback blocks its calling thread. It pushes the dialog, then polls
					// every 200 ms until the dialog's answer sets tuple. If no answer arrives
					// within MessageBoxConstants.DefaultTimeOut, ThrowIfCancellationRequested
					// raises OperationCanceledException out of the callback.
					OverrideSaveAnswerTuple tuple = null;

					YesNoCancelDialogSettings dialog = CustomDialogUiService.YesNoCancel(
						LiteralsResx.RECIPE_ALREADY_EXISTS,
						message,
						result =>
						{
							// The second tuple value is always false here, so only the button
							// answer varies.
							tuple = new OverrideSaveAnswerTuple(YesNoCancelDialogSettings.GetButtonAnswer(result.MyResponse), false);
						}, false, ColibriModule.General);

					parameters.CustomModalDialogProvider.PushCustomModalDialog(dialog);

					using (var cts = new CancellationTokenSource(MessageBoxConstants.DefaultTimeOut))
					{
						while (tuple == null)
						{
							Thread.Sleep(200);
							cts.Token.ThrowIfCancellationRequested();
						}
					}

					return tuple;
				}),  
				new OverrideFatalError(e => { ErrorHandler(parameters.MainViewModel, e); })
			);

			return new CommandResult(true, string.Empty);
		}

		private void ErrorHandler(IMainViewModel mainViewModel, Exception exception)
		{
			mainViewModel.ShowMessage(LiteralsResx.Failed, LiteralsResx.ERROR, Selratia.Domain.Constants.ToastModel.ToastrTypeEnum.Error,
				Selratia.Domain.Constants.ToastModel.ToastrMessageTypeEnum.doesNotClose, exception);
		}

		public override ColibriCommandType ColibriCommandType => ColibriCommandType.PasteRecipeDsFromClipboardCommand;
	}
}

/*
 * Context-menu command that pastes a colorant set from clipboard text into a colorant-set folder.
 * IsPasteAllowed holds the gate checks; CanExecute reduces them to a yes/no, and OnExecuteAsync
 * runs them again right before pasting. The paste is handed to IColorantSetDsPaste with two
 * callbacks. One asks the user through a Yes/No/Cancel dialog how to treat an existing colorant
 * set. The other turns errors into an error toast on the main view model.
 */
using Selratia.ColorHub.Abstractions;
using Selratia.Domain;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using static Selratia.Localization.Abstractions.LiteralsResx;
using static Selratia.Library.Backend.Abstractions.Interfaces.IColorantSetDsPaste;
using Selratia.Ui.Modal;

namespace Selratia.Ui.Commands
{
    public class PasteColorantSetDsFromClipboardCommand : BaseCommandAsyncWithBaseResult<PasteColorantSetDsFromClipboardCommandParameters>,  IContextMenuCommand<PasteColorantSetDsFromClipboardCommandParameters>
    {
        private readonly IColibriLogger logger;
        private readonly IClipboardHelper clipboardHelper;
        private readonly IColorantSetDsPaste colorantSetDsPaste;

        public PasteColorantSetDsFromClipboardCommand(
            IColibriLoggerSingleton logger,
            IClipboardHelper clipboardHelper,
            IColorantSetDsPaste colorantSetDsPaste, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.logger = logger;
            this.clipboardHelper = clipboardHelper;
            this.colorantSetDsPaste = colorantSetDsPaste;
        }

        /// <summary>
        /// Keeps only the success flag of IsPasteAllowed and drops its failure message.
        /// </summary>
        public bool CanExecute(PasteColorantSetDsFromClipboardCommandParameters contextMenuParameters)
        {
            var _ = this.IsPasteAllowed(contextMenuParameters);

            return _.Success;
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure decides the message: permission,
        /// non-empty folder id, colorant-set folder type, non-blank clipboard text, then the fixed
        /// colorant-set prefix. For example, an empty folder id in a folder of another type gives
        /// INVALID, not NOT_APPLICABLE. Any exception, such as one from reading the clipboard, is
        /// logged and becomes a failed result with ERROR.
        /// </summary>
        private CommandResult IsPasteAllowed(PasteColorantSetDsFromClipboardCommandParameters contextMenuParameters)
        {
            try
            {
                if (!this.IsEnabled)
                {
                    return CommandResult.CreateFailedCommandResult(NOT_ENOUGH_PERMISSIONS);
                }

                if (contextMenuParameters.FolderOid == Guid.Empty)
                {
                    return CommandResult.CreateFailedCommandResult(INVALID);
                }

                if (contextMenuParameters.FolderType != FolderType.ColorantSet)
                {
                    return CommandResult.CreateFailedCommandResult(NOT_APPLICABLE);
                }

                var stringifiedTextFromClipboard = clipboardHelper.GetTextFromClipboard();

                if (string.IsNullOrWhiteSpace(stringifiedTextFromClipboard))
                {
                    return CommandResult.CreateFailedCommandResult(EMPTY);
                }

                if (!stringifiedTextFromClipboard.StartsWith("{6103B530-6D34-45B8-BAAC-587F53CE30CB}"))
                {
                    return CommandResult.CreateFailedCommandResult(INVALID);
                }

                return CommandResult.CreateSuccessCommandResult();
            }
            catch (Exception e)
            {
                this.logger.Error("CanExecute CopyCommand", e);

                return new CommandResult(false, ERROR);
            }
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(PasteColorantSetDsFromClipboardCommandParameters parameters, CancellationToken cancellationToken)
        {
            // The same gate as CanExecute runs at execution time, so a call made without a prior
            // CanExecute still refuses an unsuitable folder or clipboard.
            CommandResult _ = this.IsPasteAllowed(parameters);

            if (!_.Success)
            {
                return _;
            }

            var folderOid = parameters.FolderOid;
            var mainViewModel = parameters.MainViewModel;
            var customModalDialogProvider = parameters.CustomModalDialogProvider;

            // The clipboard is read a second time, because IsPasteAllowed does not return the text
            // it checked.
            var stringifiedTextFromClipboard = clipboardHelper.GetTextFromClipboard();

            // Limits how long the conflict callback waits for an answer. The timer starts when the
            // source is created, not when the dialog opens.
            var cts = new CancellationTokenSource(MessageBoxConstants.DefaultTimeOut);

            this.colorantSetDsPaste.Paste(stringifiedTextFromClipboard,
                folderOid,
                (string message) =>
                {
                    OverrideTuple result = null;

                    var m = CustomDialogUiService.YesNoCancel(
                        COLORANTSET_ALREADY_EXIST,
                        message,
                        r =>
                        {
                            result = new OverrideTuple(YesNoCancelDialogSettings.GetButtonAnswer(r.MyResponse));
                        }, false, ColibriModule.General);

                    customModalDialogProvider.PushCustomModalDialog(m);

                    // Blocks the calling thread and polls every 200 ms until the dialog handler
                    // sets result. Once the timeout elapses, ThrowIfCancellationRequested throws
                    // OperationCanceledException out of the callback instead of returning an
                    // answer.
                    while (result == null)
                    {
                        Thread.Sleep(200);

                        cts.Token.ThrowIfCancellationRequested();
                    }

                    return result;
                }, (Exception e) =>
                {
                    this.ErrorHandler(mainViewModel, e);
                });

            // Reports success once Paste returns. Errors passed to the second callback are shown
            // as a toast and do not change this result.
            return new CommandResult(true, string.Empty);
        }

        /// <summary>
        /// Shows a generic failure toast of error type with gentle display, passing the exception
        /// on to the main view model.
        /// </summary>
        private void ErrorHandler(IMainViewModel mainViewModel, Exception exception)
        {
            mainViewModel.ShowMessage(
                Failed,
                ERROR,
                ToastModel.ToastrTypeEnum.Error,
                ToastModel.ToastrMessageTypeEnum.Gentle
                , exception);
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.PasteColorantSetDsFromClipboardCommand;
    }

    /// <summary>
    /// Carries the folder id and type used by the gate checks, plus the main view model and dialog
    /// provider used by the error and conflict callbacks.
    /// </summary>
    public class PasteColorantSetDsFromClipboardCommandParameters : ContextMenuParameters
    {
        public PasteColorantSetDsFromClipboardCommandParameters(IMainViewModel mainViewModel, ICustomModalDialogProvider customModalDialogProvider, Guid folderOid, FolderType folderType)
        {
            this.MainViewModel = mainViewModel;
            CustomModalDialogProvider = customModalDialogProvider;
            this.FolderOid = folderOid;
            this.FolderType = folderType;
        }

        public IMainViewModel MainViewModel { get; }
        public ICustomModalDialogProvider CustomModalDialogProvider { get; }
        public Guid FolderOid { get; }
        public FolderType FolderType { get; }
    }
}

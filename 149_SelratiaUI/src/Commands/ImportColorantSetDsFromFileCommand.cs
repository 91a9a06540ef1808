/*
 * Context-menu command that imports a colorant set from a user-chosen file into a folder.
 * CanExecute and execution share one set of checks: command enabled, non-empty folder id and a
 * colorant-set folder type. Execution then opens the chosen file's stream and hands it to the
 * import service with two callbacks. One asks the user, through a modal yes/no/cancel dialog,
 * whether to override an existing set. The other shows errors as a warning toast.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using OverrideYesAllYesNoQuestion = Selratia.Library.Backend.Abstractions.Interfaces.OverrideYesAllYesNoQuestion;

namespace Selratia.Ui.Commands
{
    public class ImportColorantSetDsFromFileCommand : BaseCommandAsyncWithBaseResult<ImportColorantSetDsFromFileCommandParameters>, IContextMenuCommand<ImportColorantSetDsFromFileCommandParameters>
    {
        private readonly IColibriLogger logger;
        private readonly IColibriUiFileService colibriUiFileService;
        private readonly IColorantSetDsImportFromStream colorantSetDsImportFromStream;

        public ImportColorantSetDsFromFileCommand(IColibriLoggerSingleton logger, IColorantSetDsImportFromStream colorantSetDsImportFromStream, IColibriUiFileService colibriUiFileService, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.logger = logger;
            this.colorantSetDsImportFromStream = colorantSetDsImportFromStream;
            this.colibriUiFileService = colibriUiFileService;
        }

        public bool CanExecute(ImportColorantSetDsFromFileCommandParameters contextMenuParameters)
        {
            return IsCopyAllowed(contextMenuParameters).Success;
        }

        /// <summary>
        /// Checks run in order and the first failure wins: a disabled command reports missing
        /// permissions before the folder is examined. An empty folder id or another folder type
        /// yields INVALID, and an exception is logged and becomes an ERROR result instead of
        /// propagating.
        /// </summary>
        private CommandResult IsCopyAllowed(ImportColorantSetDsFromFileCommandParameters contextMenuParameters)
        {
            try
            {
                if (IsEnabled == false)
                {
                    return CommandResult.CreateFailedCommandResult(LiteralsResx.NOT_ENOUGH_PERMISSIONS);
                }
                if (contextMenuParameters.FolderOid == Guid.Empty)
                {
                    return new CommandResult(false, LiteralsResx.INVALID);
                }
                if (contextMenuParameters.CurrentFolderType != FolderType.ColorantSet)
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

        protected override async Task<ICommandResultBase> OnExecuteAsync(ImportColorantSetDsFromFileCommandParameters parameters, System.Threading.CancellationToken cancellationToken)
        {
            // Execution repeats the CanExecute checks so a direct execute call still respects
            // them, and a failed result is returned unchanged.
            var canExecute = IsCopyAllowed(parameters);
            if (canExecute.Success == false)
            {
                return canExecute;
            }
            var mainViewModel = parameters.MainViewModel;
            var customModalDialogProvider = parameters.CustomModalDialogProvider;
            var folderOid = parameters.FolderOid;
            var streamAction = await this.colibriUiFileService.SelectFileAsync(mainViewModel, FileDialogFilter.ColorantSet).ConfigureAwait(false);
            // The file service returns a stream factory, not a stream. A null factory or a null
            // stream both end as an EMPTY failure, and nothing is imported.
            var stream = streamAction?.Invoke();
            if (stream == null)
            {
                return CommandResult.CreateFailedCommandResult(LiteralsResx.EMPTY);
            }

            // Created once, so a single DefaultTimeOut budget covers every override prompt raised
            // during this import, not each prompt separately.
            var cts = new System.Threading.CancellationTokenSource(MessageBoxConstants.DefaultTimeOut);
            await this.colorantSetDsImportFromStream.ImportFromStreamAsync(folderOid, stream, new OverrideYesAllYesNoQuestion(message =>
            {
                // The importer supplies a message and the already-exists text is appended to it.
                // The callback must return the answer synchronously, so it blocks until the dialog
                // handler sets result.
                OverrideTuple result = null;
                message += LiteralsResx.COLORANTSET_ALREADY_EXIST;
                YesNoCancelDialogSettings modal = CustomDialogUiService.YesNoCancel(LiteralsResx.QUESTION, message, (buttonAnswer) =>
                {
                    var dialogResult = YesNoCancelDialogSettings.GetButtonAnswer(buttonAnswer.MyResponse);

                    result = new OverrideTuple(dialogResult);
                }, false, ColibriModule.General);

                customModalDialogProvider.PushCustomModalDialog(modal);

                // Polls every 200 ms. Once the shared timeout has elapsed,
                // ThrowIfCancellationRequested throws OperationCanceledException out of this
                // callback.
                while (result == null)
                {
                    System.Threading.Thread.Sleep(200);
                    cts.Token.ThrowIfCancellationRequested();
                }
                return result;
            }), new OverrideFatalError(e =>
            {
                ErrorHandler(mainViewModel, e);
            })).ConfigureAwait(false);
            // Success is returned once ImportFromStreamAsync completes, whatever answers were
            // given to the prompts.
            return new CommandResult(true, string.Empty);
        }

        private void ErrorHandler(IMainViewModel mainViewModel, Exception exception)
        {
            mainViewModel.ShowMessage(LiteralsResx.ERROR, LiteralsResx.EXPORT_COLORANT_SET, ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.ToastError, exception);
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.ImportColorantSetDsFromFileCommand;
    }
}

/*
 * Routes clipboard text to the right paste path for the target folder. Colorant-set data in
 * colorant-set folders goes to PasteColorantSetDsFromClipboardCommand, and recipe data in
 * result-like folders goes to PasteRecipeDsFromClipboardCommand. Everything else must pass
 * CanPaste and is then pasted through the clipboard helper. CanPaste relies on ExtractType for the
 * parsed types and on HasPastePermission for the final check. When an element already exists, the
 * helper calls back into ShowYesNoQuestionForExistingElements, which blocks until the user
 * answers.
 */
using Selratia.Domain;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.DbEntities;
using JobAggregate = Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Services;
using Selratia.Ui.Modal.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using YesNoResult = Selratia.Domain.Commands.CommandResult<bool>;
using static Selratia.Localization.Abstractions.LiteralsResx;
using Selratia.Ui.Interfaces;


namespace Selratia.Ui.Commands
{
    public class PasteCommand : BaseCommandAsyncWithBaseResult<PasteCommand.PasteParameters>
    {
        private readonly IClipboardPermissionMap clipboardPermissionMap;
        private readonly IClipboardHelper clipboardHelper;
        private readonly IEntityStringifier entityStringifier;
        private readonly IColibriClipboardService colibriClipboardService;
        private readonly PasteColorantSetDsFromClipboardCommand pasteColorantSetDsFromClipboardCommand;
        private readonly PasteRecipeDsFromClipboardCommand pasteRecipeDsFromClipboardCommand;
        private readonly IAppType appType;

        public PasteCommand(
            IClipboardPermissionMap clipboardPermissionMap,
            IColibriLoggerSingleton logger,
            IClipboardHelper clipboardHelper,
            IEntityStringifier entityStringifier,
            IColibriClipboardService colibriClipboardService,
            PasteColorantSetDsFromClipboardCommand pasteColorantSetDsFromClipboardCommand,
            IAppType appType,
            IObjectFactory objectFactory,
            PasteRecipeDsFromClipboardCommand pasteRecipeDsFromClipboardCommand)
            : base(logger, objectFactory)
        {
            this.clipboardPermissionMap = clipboardPermissionMap;
            this.clipboardHelper = clipboardHelper;
            this.entityStringifier = entityStringifier;
            this.colibriClipboardService = colibriClipboardService;
            this.pasteColorantSetDsFromClipboardCommand = pasteColorantSetDsFromClipboardCommand;
            this.appType = appType;
            this.pasteRecipeDsFromClipboardCommand = pasteRecipeDsFromClipboardCommand;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(PasteParameters parameters, CancellationToken cancellationToken)
        {
            try
            {
                // This text drives the routing and CanPaste. PasteFromClipboardAsync is not given
                // the text, only the types derived from it.
                var clipboardContent = colibriClipboardService.GetTextFromClipboard();

                // Blank text stops here with EmptyString before any routing, so neither delegated
                // command nor CanPaste sees it.
                if (string.IsNullOrWhiteSpace(clipboardContent))
                {
                    return CommandResult.CreateFailedCommandResult(EmptyString);
                }

                // Colorant-set data is recognised only by its fixed leading marker, and only in a
                // colorant-set folder. The delegated command runs its own checks, and its result
                // is returned unchanged.
                if (parameters.FolderType == FolderType.ColorantSet && clipboardContent.StartsWith("{6103B530-6D34-45B8-BAAC-587F53CE30CB}"))
                {
                    return await this.pasteColorantSetDsFromClipboardCommand.ExecuteAsync(new PasteColorantSetDsFromClipboardCommandParameters(
                        parameters.MainViewModel,
                        parameters.CustomModalDialogProvider,
                        parameters.ParentFolderOid,
                        parameters.FolderType), cancellationToken).ConfigureAwait(false);
                }

                // Result folders, or folders whose FolderType converts to the integer 5, take the
                // recipe path when the text carries the recipe marker. Other text for these
                // folders falls through to CanPaste, which accepts any non-blank text there
                // outside the web case.
                if (parameters.FolderType != null && (parameters.FolderType == FolderType.Result || (int)parameters.FolderType == 5))
                {
                    if(clipboardContent.StartsWith("{886DC4E8-9544-4B77-82C3-345D4FF42988}"))
                    {
                        return await this.pasteRecipeDsFromClipboardCommand.ExecuteAsync(new PasteRecipeDsFromClipboardCommandParameters(
                        parameters.MainViewModel,
                        parameters.CustomModalDialogProvider,
                        parameters.ParentFolderOid,
                        parameters.FolderType), cancellationToken).ConfigureAwait(false);
                    }
                }

                // type and contentType produced inside CanPaste are reused for the actual paste,
                // so the permission check and the paste work on the same parsed types.
                var canPasteResult = this.CanPaste(parameters.ParentFolderOid, parameters.FolderType, clipboardContent, parameters.CalledFromTreeButNotFromGrid, out var contentType, out var type);

                if (!canPasteResult.Success)
                {
                    return canPasteResult;
                }

                // The lambda adapts the helper's out-parameter callback to
                // ShowYesNoQuestionForExistingElements, supplying this command's dialog provider
                // and token. The helper's success flag and message become the command result.
                var (updateElementAnswer, updateElementMessage) = await this.clipboardHelper.PasteFromClipboardAsync(
                    parameters.ParentFolderOid,
                    (string name, out bool savedAnswer, out ReplaceCloneAnswer updateElement)
                        => this.ShowYesNoQuestionForExistingElements(parameters.CustomModalDialogProvider,
                        cancellationToken, name, out savedAnswer, out updateElement), parameters.FolderType,
                        type, contentType, null, cancellationToken).ConfigureAwait(false);

                if (!string.IsNullOrEmpty(updateElementMessage))
                {
                    Logger.Debug(updateElementMessage);
                }

                return new CommandResult(updateElementAnswer, updateElementMessage);
            }
            catch (Exception ex)
            {
                // Any exception from routing, checks or pasting is logged and returned as a failed
                // result carrying the exception message, instead of propagating to the caller.
                Logger.Error("ExecuteAsync", ex);

                return new CommandResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Can paste returns a failed result if items would be pasted directly below the root folder, the clipboard string is empty, its type cannot be determined or the user lacks the permission.
        /// </summary>
        public CommandResult CanPaste(Guid parentFolderOid, FolderType folderType, string stringifiedElement, bool calledFromTreeButNotFromGrid, out Type contentType, out Type type)
        {
            // Runs before any check, even on blank text, because later checks need type,
            // contentType and checkImportPermission.
            this.ExtractType(stringifiedElement, out contentType, out type, out var checkImportPermission);

            // Result folders and the folder type with integer value 5 skip every other rule.
            // Non-blank text succeeds, while blank text or the web case fails with EmptyString,
            // with no root-folder, type or permission checks.
            if (folderType != null && (folderType == FolderType.Result || (int)folderType == 5))
            {
                if (string.IsNullOrWhiteSpace(stringifiedElement) || this.appType.IsWebCase)
                {
                    return CommandResult.CreateFailedCommandResult(EmptyString);
                }

                return CommandResult.CreateSuccessCommandResult();
            }

            // True only when the target is the folder type's root folder. With a null folderType,
            // the comparison against a null Guid? gives false.
            var isRootFolder = parentFolderOid == folderType?.RootFolderOid;

            var isFolderTypeDto = type == typeof(FolderWrapper);

            // Directly below a root folder only folders may be pasted; any other stringified type
            // gives NOT_ROOT_FOLDER.
            if (isRootFolder == true && isFolderTypeDto == false)
            {
                return CommandResult.CreateFailedCommandResult(NOT_ROOT_FOLDER);
            }

            // Blank text is rejected here only outside the web case. In the web case it goes on:
            // the colorant-set branch can still accept it, and otherwise it ends later with
            // CLIPBOARD_EMPTY.
            if (string.IsNullOrWhiteSpace(stringifiedElement) && !this.appType.IsWebCase)
            {
                return CommandResult.CreateFailedCommandResult(EmptyString);
            }

            // Colorant-set folders succeed early when the colorant-set command is enabled and
            // either the app is the web case or the text has the colorant-set marker. This skips
            // the type, tree/grid and permission checks below.
            if (folderType == FolderType.ColorantSet && this.pasteColorantSetDsFromClipboardCommand.IsEnabled)
            {
                if (this.appType.IsWebCase || stringifiedElement != null && stringifiedElement.StartsWith("{6103B530-6D34-45B8-BAAC-587F53CE30CB}"))
                {
                    return CommandResult.CreateSuccessCommandResult();
                }
            }

            if (contentType == null)
            {
                Logger.Debug("ContentType was null.");
            }

            if (type == null)
            {
                Logger.Debug("Type was null.");
                return new CommandResult(false, CLIPBOARD_EMPTY);
            }

            if (string.IsNullOrWhiteSpace(stringifiedElement))
            {
                return new CommandResult(false, CLIPBOARD_EMPTY);
            }

            if (parentFolderOid == Guid.Empty)
            {
                return new CommandResult(false, NO_FOLDER_SELECTED);
            }

            // Jobs cannot be pasted, whether as the stringified type itself or as its content
            // type.
            if (type == typeof(JobAggregate.JobBase) || contentType == typeof(JobAggregate.JobBase))
            {
                return new CommandResult(false, INVALID);
            }

            // The payload must match where the menu was opened: from the tree only folders may be
            // pasted, from the grid only non-folders. For example, a folder pasted in the grid
            // fails with INVALID.
            if (calledFromTreeButNotFromGrid && !isFolderTypeDto)
            {
                Logger.Debug("The context menu has been called from the tree-view, but inside the clipboard string we have no folder => paste not allowed.");
                return new CommandResult(false, INVALID);
            }

            if (!calledFromTreeButNotFromGrid && isFolderTypeDto)
            {
                Logger.Debug("The context menu has been called from the grid-view, +but inside the clipboard string we found a folder => paste not allowed.");
                return new CommandResult(false, INVALID);
            }

            // This is the last check, reached only after all structural rules pass. The kind of
            // permission checked depends on checkImportPermission from ExtractType.
            if (!HasPastePermission(folderType, type, contentType, checkImportPermission))
            {
                Logger.WarnFormat("Paste is not allowed for type {0} and contentType {1}", type?.Name, contentType?.Name);
                return new CommandResult(false, USER_HAS_NO_PERMISSIONS);
            }

            return CommandResult.CreateSuccessCommandResult();
        }

        private void ExtractType(string stringifiedElement, out Type contentType, out Type type, out bool checkImportPermission)
        {
            var _ = this.entityStringifier.GetTypeOfStringifiedData(stringifiedElement, out var copyType, out var asASingleEntity, out contentType);

            type = _;

            // Import permission applies only to import copies of more than a single entity. For
            // example, an import copy of one entity is checked against paste permission instead.
            checkImportPermission = copyType == ClipboardCommandType.Import && !asASingleEntity;
        }

        /// <summary>
        /// Shows a message box for the user to ask if existing elements shall be cloned or updated.
        /// The answer of the user is stored in updateElement.
        /// The flag savedAnswer defines if the answer of the user shall be remembered and used for the mass action.
        /// </summary>
        private void ShowYesNoQuestionForExistingElements(ICustomModalDialogProvider customModalDialogProvider, CancellationToken cancellationToken, string elementName, out bool savedAnswer, out ReplaceCloneAnswer updateElement)
        {
            // Shared between the dialog callback and the polling loop below; Done marks that the
            // user has answered.
            var myResponse = new PasteCommandResponse();

            var questionMessage = $"'{elementName}' {ALREADY_EXIST_IN_DATABASE}{Environment.NewLine}{YOU_WANT_TO_UPDATE_IT}";

            var settings = CustomDialogUiService.YesNo(
                QUESTION,
                questionMessage,
                r =>
                {
                    // Any answer other than Yes counts as not updating, which later maps to Clone.
                    myResponse.UpdateElement = r.MyResponse == Modal.Models.YesNoDialogSettings.Yes;
                    myResponse.SavedAnswer = r.RememberMyResponse;
                    myResponse.Done = true;
                },
                true,
                ColibriModule.General);

            customModalDialogProvider.PushCustomModalDialog(settings);

            // Blocks the calling thread, polling every 200 ms until the user answers or the token
            // is cancelled. On cancellation the defaults remain, so savedAnswer is false and the
            // element is cloned rather than replaced.
            while (!cancellationToken.IsCancellationRequested)
            {
                System.Threading.Thread.Sleep(200);

                if (myResponse.Done)
                {
                    break;
                }
            }

            savedAnswer = myResponse.SavedAnswer;

            updateElement = myResponse.UpdateElement ? ReplaceCloneAnswer.Replace : ReplaceCloneAnswer.Clone;
        }

        private class PasteCommandResponse
        {
            public bool SavedAnswer { get; set; }
            public bool UpdateElement { get; set; }
            public bool Done { get; set; }
        }

        /// <summary>
        /// Holds the target folder and its type, the dialog provider for conflict questions, the
        /// main view model passed to the delegated commands, and where the context menu was opened.
        /// </summary>
        public class PasteParameters
        {
            public PasteParameters(Guid parentFolderOid, FolderType folderType, ICustomModalDialogProvider customModalDialogProvider,
                IMainViewModel mainViewModel, bool calledFromTreeButNotFromGrid)
            {
                this.ParentFolderOid = parentFolderOid;
                this.FolderType = folderType;
                this.CustomModalDialogProvider = customModalDialogProvider;
                this.MainViewModel = mainViewModel;
                this.CalledFromTreeButNotFromGrid = calledFromTreeButNotFromGrid;
            }

            public IMainViewModel MainViewModel { get; }
            public Guid ParentFolderOid { get; }
            public FolderType FolderType { get; }
            public ICustomModalDialogProvider CustomModalDialogProvider { get; }
            public bool CalledFromTreeButNotFromGrid { get; }
        }

        /// <summary>
        /// Chooses between the import and paste permission lookups in the clipboard permission map,
        /// using the same folder type, type and content type.
        /// </summary>
        private bool HasPastePermission(FolderType folderType, Type type, Type contentType, bool checkImportPermission)
        {
            if (checkImportPermission == false)
            {
                return this.clipboardPermissionMap.HasPastePermission(folderType, type, contentType);
            }

            return this.clipboardPermissionMap.HasImportPermission(folderType, type, contentType);
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.PasteColibriCommand;
    }
}

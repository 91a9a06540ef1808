/*
 * Lets a user pick a file, reads it as UTF-8 text and pastes the serialized content into a folder.
 * CanImportFromFile is the shared gate for both CanExecute and OnExecuteAsync. It turns the folder
 * type and the tree-or-grid origin into a pair of types and a file-dialog filter, then checks
 * import permission. Colorant-set folders are handed to a separate command. Tree imports of
 * standards, results, jobs, substrates or recipes go through folderDsPaste, and all other cases go
 * through entityStringifier. Conflicts are answered through modal dialogs whose helpers block the
 * calling thread, polling a response object every 200 ms until the dialog callback marks it done
 * or the token is cancelled.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Permissions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Modal.Models;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Modal.Services;
using System.Text;
namespace Selratia.Ui.Commands;

/// <summary>
/// Context-menu command that validates and runs an import from file into a parent folder. Results
/// are returned as CommandResult values rather than thrown.
/// </summary>
public abstract class AbstractImportFromFileCommand(
    IClipboardPermissionMap clipboardPermissionMap,
    IColibriLoggerSingleton logger,
    IEntityStringifier entityStringifier,
    ImportColorantSetDsFromFileCommand importColorantSetDsFromFileCommand,
    IColibriUiFileService selratiaUiFileService,
    IObjectFactory objectFactory,
    IFolderDsPaste folderDsPaste,
    IFolderDsDelete folderDsDelete)
    : BaseCommandAsyncWithBaseResult<ImportFromFileCommandParameters>(logger, objectFactory),
        IContextMenuCommand<ImportFromFileCommandParameters>
{
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.ImportFromFileColibriCommand;

    /// <summary>
    /// Only the success flag matters here, so the resolved types and filter are discarded and
    /// recomputed on execution.
    /// </summary>
    public bool CanExecute(ImportFromFileCommandParameters contextMenuParameters)
    {
        return CanImportFromFile(
            contextMenuParameters.ParentFolderOid,
            contextMenuParameters.FolderType,
            contextMenuParameters.CalledFromTreeButNotFromGrid,
            out _,
            out _,
            out _).Success;
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(ImportFromFileCommandParameters parameters, CancellationToken cancellationToken)
    {
        try
        {
            // Colorant-set folders are delegated before the gate below runs, so none of its checks
            // apply to them in this method.
            if (parameters.FolderType == FolderType.ColorantSet)
            {
                return await importColorantSetDsFromFileCommand.ExecuteAsync(new ImportColorantSetDsFromFileCommandParameters(parameters.ParentFolderOid, parameters.FolderType, parameters.MainViewModel, parameters.CustomModalDialogProvider), cancellationToken).ConfigureAwait(false);
            }

            // Recomputes the types and filter, because CanExecute discarded them.
            var result = CanImportFromFile(parameters.ParentFolderOid, parameters.FolderType, parameters.CalledFromTreeButNotFromGrid, out var type, out var contentType, out var fileDialogFilter);
            if (!result.Success)
            {
                return result;
            }

            // Yields an empty string when the file service returns no stream.
            var stringifiedElement = await GetStringifiedElement(parameters.MainViewModel, fileDialogFilter, cancellationToken);
            if (string.IsNullOrWhiteSpace(stringifiedElement))
            {
                // Whitespace-only or empty content fails with an empty message.
                return CommandResult.CreateFailedCommandResult(LiteralsResx.EmptyString);
            }

            // TryGetTypes produces this combination only for tree calls on Standard, Result,
            // QcJobFolder, Backing, CalibrationBacking and Template folders. Tree calls on
            // color-quality, report-template and product-template folders fall through to the
            // entityStringifier path.
            if (type == typeof(FolderWrapper)
                && (contentType == typeof(Standard)
                    || contentType == typeof(Result)
                    || contentType == typeof(JobBase)
                    || contentType == typeof(Substrate)
                    || contentType == typeof(Recipe)))
            {
                try
                {
                    // These two flags live across every overrideUpdate callback of one paste, so a
                    // remembered answer applies to all later conflicts in the same file.
                    var rememberedUpdateElement = false;
                    var rememberedSavedAnswerValue = false;

                    folderDsPaste.Paste(
                        stringifiedElement,
                        parameters.ParentFolderOid,
                        overrideCancelRenameQuestion: (s, r) =>
                        {
                            // Accepting the rename maps to ButtonA with the edited name, and
                            // cancelling maps to ButtonB; the answer is never remembered.
                            ShowRenameDialog(cancellationToken, parameters, LiteralsResx.NameAlreadyExists, s, r, LiteralsResx.RENAME, LiteralsResx.CANCEL, out bool change, out string newName);
                            return new OverrideSaveAnswerRenameTuple(change ? ButtonAnswerEnum.ButtonA : ButtonAnswerEnum.ButtonB, false, newName);
                        },
                        overrideFatalError: exception => throw exception,
                        overrideUpdate: s =>
                        {
                            // Example: at the first conflict the user answers Yes and ticks
                            // remember, so rememberedUpdateElement becomes true; each later
                            // conflict then returns (ButtonC, true) without showing a dialog.
                            if (rememberedSavedAnswerValue)
                            {
                                return new OverrideSaveAnswerTuple(rememberedUpdateElement ? ButtonAnswerEnum.ButtonC : ButtonAnswerEnum.ButtonB, rememberedSavedAnswerValue);
                            }

                            // The dialog is shown with the remember option enabled.
                            ShowYesNoQuestionForExistingElementsCustomText(parameters.CustomModalDialogProvider, cancellationToken, s, true, out bool savedAnswer, out bool updateElement);
                            // An answer without remember applies to this element only and leaves
                            // the stored flags unchanged.
                            if (savedAnswer)
                            {
                                rememberedSavedAnswerValue = true;
                                rememberedUpdateElement = updateElement;
                            }

                            return new OverrideSaveAnswerTuple(updateElement ? ButtonAnswerEnum.ButtonC : ButtonAnswerEnum.ButtonB, savedAnswer);
                        },
                        overrideYesNoQuestion: (s, placeholder) =>
                        {
                            // s is treated as a format string with the placeholder inserted. The
                            // dialog hides the remember option, so each question is asked again.
                            var message = string.Format(s, placeholder);
                            ShowYesNoQuestionForExistingElementsCustomText(parameters.CustomModalDialogProvider, cancellationToken, message, false, out _, out var updateElement);
                            return new OverrideTuple(updateElement ? ButtonAnswerEnum.ButtonC : ButtonAnswerEnum.ButtonB);
                        },
                        deleteCleanUp: oid =>
                        {
                            // Deletion errors are rethrown into the outer catch, while the other
                            // delete callbacks do nothing and the confirmation delegate answers
                            // false.
                            folderDsDelete.Delete(oid, exception => throw exception, _ =>
                            {
                                /*do nothing*/
                            }, () => false, () =>
                            {
                                /*do nothing*/
                            });
                        });
                }
                catch (Exception e)
                {
                    // Catches exceptions from the paste, including those rethrown by the
                    // fatal-error and delete callbacks, and reports their message as a failed
                    // result.
                    return new CommandResult(false, e.Message);
                }

                // A completed paste reports success with an empty message.
                return new CommandResult(true, "");
            }

            // Generic path: conflicts are answered through the replace/clone dialog, and the third
            // tuple element is ignored.
            var (success, whyNot, _) = await entityStringifier.PasteStringifiedElementAsync(
                parameters.ParentFolderOid,
                (string name, out bool savedAnswer, out ReplaceCloneAnswer updateElement) =>
                {
                    ShowReplaceCloneQuestion(parameters.CustomModalDialogProvider, cancellationToken, name, out savedAnswer, out updateElement);
                },
                stringifiedElement,
                parameters.FolderType,
                type,
                contentType,
                null,
                cancellationToken).ConfigureAwait(false);

            // The reason is logged at debug level and also returned to the caller.
            if (!string.IsNullOrEmpty(whyNot))
            {
                Logger.Debug(whyNot);
            }

            return new CommandResult(success, whyNot);
        }
        catch (Exception e)
        {
            // Any other exception, including one from the file dialog or stream reading, becomes a
            // failed result.
            Logger.Error(nameof(ExecuteAsync), e);
            return new CommandResult(false, e.Message);
        }
    }

    /// <summary>
    /// Folder types whose items cannot be imported from the grid; the same types can still be
    /// imported when the call comes from the tree.
    /// </summary>
    internal static readonly HashSet<FolderType.FolderTypeEnum> FolderTypesWithoutItemFileSupport = new[]
        {
            FolderType.Backing, FolderType.Catalog, FolderType.Standard, FolderType.CalibrationBacking, FolderType.Template,
            FolderType.Result, FolderType.QcJob, FolderType.QcTemplate, FolderType.QcJobFolder, FolderType.QcTemplateFolder
        }
        .Select(i => i.Enum)
        .ToHashSet();

    /// <summary>
    /// Checks run in this order: root folder from the grid, unsupported item import, enabled
    /// colorant set, type mapping, then permission. An early failure leaves all out values null.
    /// </summary>
    public CommandResult CanImportFromFile(
        Guid parentFolderOid,
        FolderType folderType,
        bool calledFromTreeButNotFromGrid,
        out Type? type,
        out Type? contentType,
        out FileDialogFilter? fileDialogFilter)
    {
        type = null;
        contentType = null;
        fileDialogFilter = null;

        // With a null folderType the null-conditional comparison is false, so this check is
        // skipped.
        if (parentFolderOid == folderType?.RootFolderOid && !calledFromTreeButNotFromGrid)
        {
            return CommandResult.CreateFailedCommandResult(LiteralsResx.NOT_ROOT_FOLDER);
        }

        // Applies only to grid calls, so tree calls on these folder types continue to the mapping.
        if (folderType != null && !calledFromTreeButNotFromGrid && FolderTypesWithoutItemFileSupport.Contains(folderType.Enum))
        {
            logger.DebugFormat("Importing files for type '{0}' as item is not supported.", folderType);
            return CommandResult.CreateFailedCommandResult(LiteralsResx.NotAvailable);
        }

        // Succeeds without setting the types or filter, because OnExecuteAsync delegates colorant
        // sets before using them.
        if (folderType == FolderType.ColorantSet && importColorantSetDsFromFileCommand.IsEnabled)
        {
            return CommandResult.CreateSuccessCommandResult();
        }

        // The filter is looked up only after a successful mapping and may itself be null.
        if (TryGetTypes(folderType, calledFromTreeButNotFromGrid, ref type, ref contentType))
        {
            fileDialogFilter = FileDialogFilter.TryGetFromFolderType(calledFromTreeButNotFromGrid, folderType);
        }
        else
        {
            return CommandResult.CreateFailedCommandResult("Not implemented.");
        }

        // Permission is decided from the folder type together with both resolved types, which
        // differ between tree and grid calls.
        if (!clipboardPermissionMap.HasImportPermission(folderType, type, contentType))
        {
            Logger.WarnFormat("ImportFromFile is not allowed for type {0} and contentType {1}", type?.Name, contentType?.Name);
            return new CommandResult(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
        }

        return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// Maps each supported folder type to the types the paste expects. Tree calls give
    /// (FolderWrapper, entity type), and grid calls give (entity type, null); for example, Template
    /// from the tree gives (FolderWrapper, Recipe). Unknown types return false and leave the refs
    /// untouched.
    /// </summary>
    private bool TryGetTypes(FolderType folderType, bool calledFromTreeButNotFromGrid, ref Type? type, ref Type? contentType)
    {
        {
            // Both color-quality folder kinds import ColorQuality entities.
            if (folderType == FolderType.ColorQuality || folderType == FolderType.ColorQualityTemplate)
            {
                if (calledFromTreeButNotFromGrid)
                {
                    type = typeof(FolderWrapper);
                    contentType = typeof(ColorQuality);
                }
                else
                {
                    type = typeof(ColorQuality);
                    contentType = null;
                }

                return true;
            }

            if (folderType == FolderType.ColorQualityReportTemplate)
            {
                if (calledFromTreeButNotFromGrid)
                {
                    type = typeof(FolderWrapper);
                    contentType = typeof(ColorQualityReportTemplate);
                }
                else
                {
                    type = typeof(ColorQualityReportTemplate);
                    contentType = null;
                }

                return true;
            }

            if (folderType == FolderType.ProductTemplate)
            {
                if (calledFromTreeButNotFromGrid)
                {
                    type = typeof(FolderWrapper);
                    contentType = typeof(ProductTemplate);
                }
                else
                {
                    type = typeof(ProductTemplate);
                    contentType = null;
                }

                return true;
            }

            if (folderType == FolderType.Standard)
            {
                if (calledFromTreeButNotFromGrid)
                {
                    type = typeof(FolderWrapper);
                    contentType = typeof(Standard);
                }
                else
                {
                    type = typeof(Standard);
                    contentType = null;
                }

                return true;
            }

            if (folderType == FolderType.Result)
            {
                if (calledFromTreeButNotFromGrid)
                {
                    type = typeof(FolderWrapper);
                    contentType = typeof(Result);
                }
                else
                {
                    type = typeof(Result);
                    contentType = null;
                }

                return true;
            }

            if (folderType == FolderType.QcJobFolder)
            {
                if (calledFromTreeButNotFromGrid)
                {
                    type = typeof(FolderWrapper);
                    contentType = typeof(JobBase);
                }
                else
                {
                    type = typeof(JobBase);
                    contentType = null;
                }

                return true;
            }

            if (folderType == FolderType.Backing)
            {
                if (calledFromTreeButNotFromGrid)
                {
                    type = typeof(FolderWrapper);
                    contentType = typeof(Substrate);
                }
                else
                {
                    type = typeof(Substrate);
                    contentType = null;
                }

                return true;
            }

            // Calibration backings share the Substrate entity with ordinary backings.
            if (folderType == FolderType.CalibrationBacking)
            {
                if (calledFromTreeButNotFromGrid)
                {
                    type = typeof(FolderWrapper);
                    contentType = typeof(Substrate);
                }
                else
                {
                    type = typeof(Substrate);
                    contentType = null;
                }

                return true;
            }

            if (folderType == FolderType.Template)
            {
                if (calledFromTreeButNotFromGrid)
                {
                    type = typeof(FolderWrapper);
                    contentType = typeof(Recipe);
                }
                else
                {
                    type = typeof(Recipe);
                    contentType = null;
                }

                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Shows a name-change dialog prefilled with the suggestion and blocks until either button is
    /// pressed. Both button handlers set done, and only accept sets renamed.
    /// </summary>
    private void ShowRenameDialog(CancellationToken ct, ImportFromFileCommandParameters parameters, string title, string message, string suggestion, string acceptButtonLabel, string cancelButtonLabel, out bool renamed,
        out string newName)
    {
        var changeNameViewModel = objectFactory.Create<ChangeNameViewModel>();
        changeNameViewModel.NameLabelText = message;
        changeNameViewModel.Name = suggestion;

        var done = false;
        var tempRenamedWorkflow = false;

        parameters.ModalStackProvider.ModalStackViewModel.PushModalDialog(
            title,
            changeNameViewModel,
            acceptButtonLabel,
            cancelButtonLabel,
            async () =>
            {
                tempRenamedWorkflow = true;
                done = true;
                return true;
            },
            async () =>
            {
                tempRenamedWorkflow = false;
                done = true;
                return true;
            }, ModalDialogSize.Small);

        // Polls every 200 ms. Cancellation also ends the wait, leaving renamed false.
        while (!ct.IsCancellationRequested)
        {
            Thread.Sleep(200);
            if (done)
            {
                break;
            }
        }

        renamed = tempRenamedWorkflow;
        // Reads the name back from the view model, so any edit typed into the dialog is returned.
        newName = changeNameViewModel.Name;
    }

    /// <summary>
    /// Asks whether to replace or clone an existing element and converts the dialog's button into a
    /// ReplaceCloneAnswer. If cancelled before an answer, it returns false and the enum default.
    /// </summary>
    private void ShowReplaceCloneQuestion(ICustomModalDialogProvider customModalDialogProvider, CancellationToken cancellationToken, string elementName, out bool savedAnswer, out ReplaceCloneAnswer updateElement)
    {
        var response = new ReplaceCloneCommandResponse();
        var replaceCloneSettings = CustomDialogUiService.ReplaceCloneCancel(
            results =>
            {
                response.Action = ReplaceCloneCancelDialogSettings.GetButtonAnswer(results.MyResponse);
                response.SavedAnswer = results.RememberMyResponse;
                response.Done = true;
            }, true, ColibriModule.ColorQuality);

        customModalDialogProvider.PushCustomModalDialog(replaceCloneSettings);
        while (!cancellationToken.IsCancellationRequested)
        {
            Thread.Sleep(200);
            if (response.Done)
            {
                break;
            }
        }

        savedAnswer = response.SavedAnswer;
        updateElement = response.Action;
    }

    /// <summary>
    /// Builds an "already exists" message with the element name, followed by an update question on
    /// a new line, and asks it with the remember option shown.
    /// </summary>
    private void ShowYesNoQuestionForExistingElements(ICustomModalDialogProvider customModalDialogProvider, CancellationToken cancellationToken, string elementName, out bool savedAnswer, out bool updateElement)
    {
        var customQuestionText = string.Format(LiteralsResx.Z0AlreadyExists, elementName) + Environment.NewLine + LiteralsResx.YOU_WANT_TO_UPDATE_IT;
        ShowYesNoQuestionForExistingElementsCustomText(customModalDialogProvider, cancellationToken, customQuestionText, true, out savedAnswer, out updateElement);
    }

    /// <summary>
    /// Shows a Yes/No dialog and blocks until it is answered. The Oid of the No option is passed to
    /// the dialog settings. updateElement is true only when the Yes option instance is chosen. If
    /// cancelled before an answer, both outputs stay false.
    /// </summary>
    private void ShowYesNoQuestionForExistingElementsCustomText(ICustomModalDialogProvider customModalDialogProvider, CancellationToken cancellationToken, string message, bool showRememberAnswer, out bool savedAnswer, out bool updateElement)
    {
        var response = new ImportFromFileCommandResponse();
        var title = LiteralsResx.QUESTION;
        var options = new[]
        {
            new CustomDialogOption(() => LiteralsResx.YES),
            new CustomDialogOption(() => LiteralsResx.NO),
        };

        var settings = new CustomDialogSettingsSync(title, message, options, options[1].Oid, results =>
        {
            response.UpdateElement = results.MyResponse == options[0];
            response.SavedAnswer = results.RememberMyResponse;
            response.Done = true;
        }, showRememberAnswer, ColibriModule.ColorQuality);

        customModalDialogProvider.PushCustomModalDialog(settings);
        while (!cancellationToken.IsCancellationRequested)
        {
            Thread.Sleep(200);
            if (response.Done)
            {
                break;
            }
        }

        savedAnswer = response.SavedAnswer;
        updateElement = response.UpdateElement;
    }

    /// <summary>
    /// Mutable holder that the dialog callback writes into and the polling loop reads through Done.
    /// </summary>
    private class ImportFromFileCommandResponse
    {
        public bool SavedAnswer { get; set; }
        public bool UpdateElement { get; set; }
        public bool Done { get; set; }
    }

    /// <summary>
    /// Same role as the holder above, but carries a replace/clone answer instead of a yes/no flag.
    /// </summary>
    private class ReplaceCloneCommandResponse
    {
        public bool SavedAnswer { get; set; }
        public ReplaceCloneAnswer Action { get; set; }
        public bool Done { get; set; }
    }

    /// <summary>
    /// The file service returns a stream factory; the using statement disposes whatever stream it
    /// yields.
    /// </summary>
    private async Task<string> GetStringifiedElement(IMainViewModel mainViewModel, FileDialogFilter fileDialogFilter, CancellationToken cancellationToken)
    {
        var getStream = await selratiaUiFileService.SelectFileAsync(mainViewModel, fileDialogFilter).ConfigureAwait(false);
        using var stream = getStream();
        if (stream == null)
        {
            return string.Empty;
        }

        return await StringifyStreamAsync(stream, cancellationToken);
    }

    /// <summary>
    /// Reads the whole stream as UTF-8 text, honoring cancellation during the read.
    /// </summary>
    private static async Task<string> StringifyStreamAsync(Stream stream, CancellationToken cancellationToken)
    {
        using var streamReader = new StreamReader(stream, Encoding.UTF8);

        return await streamReader.ReadToEndAsync(cancellationToken);
    }
}

/*
 * Handles the library's paste context-menu action. CanExecute reads the clipboard text and asks
 * PasteCommand whether it may go into the clicked folder. OnExecuteAsync shows a loading indicator
 * and hands a paste action to the UI clipboard service. That action loads the folder currently
 * selected in the data view and runs PasteCommand there. It then either reloads the folder view or
 * shows the failure in an OK dialog.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using Selratia.Ui.Toastr;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Commands;

/// <summary>
/// This command is used to paste elements from the clipboard to the target folder.
/// The current folder from the library navigation is the given target folder.
/// </summary>
public class PrePasteCommand(IColibriLoggerSingleton logger, PasteCommand pasteCommand, IColibriClipboardService clipboard, IColibriUiClipboardService colibriUiClipboardService, PasteColorantSetDsFromClipboardCommand pasteColorantSetDsFromClipboardCommand, IObjectFactory objectFactory) :
    BaseCommandAsyncWithBaseResult<PrePasteCommandParameters>(logger, objectFactory),
    IContextMenuCommand<PrePasteCommandParameters>
{

    /// <summary>
    /// Reads the clipboard on every call; the source folder type and element type that CanPaste
    /// reports are discarded, and only its Success flag is used.
    /// </summary>
    public bool CanExecute(PrePasteCommandParameters contextMenuParameters)
    {
        var result = pasteCommand.CanPaste(contextMenuParameters.ParentFolderOid, contextMenuParameters.FolderType,
            clipboard.GetTextFromClipboard(CancellationToken.None),
            contextMenuParameters.CalledFromTreeButNotFromGrid,
            out var sourceFolderType, out var elementType);
        return result.Success;
    }

    protected override async Task<ICommandResultBase> OnExecuteAsync(PrePasteCommandParameters parameters,
        CancellationToken cancellationToken)
    {
        // Fails with the UNKNOWN message before any UI state is touched.
        if (parameters.FolderType is null)
            return new CommandResult(false, LiteralsResx.UNKNOWN);

        var dataViewModel = parameters.DataViewModel;
        // The indicator is cleared inside ExecuteActionAsync once the paste returns, on success
        // and failure alike.
        dataViewModel.ShowLoading(LiteralsResx.PASTING);
        async Task<bool> ExecuteActionAsync()
        {
            // The target is the folder selected in the data view when the action runs, not
            // ParentFolderOid from the parameters.
            var targetFolder = await dataViewModel.CurrentSelectedFolderLoadForNavigation(cancellationToken).ConfigureAwait(false);
            var result = await PasteElementsToFolderAsync(targetFolder, parameters.CustomModalDialogProvider, parameters.MainViewModel,
                    parameters.CalledFromTreeButNotFromGrid).ConfigureAwait(false);
            dataViewModel.ShowNotLoading();

            if (result.Success)
            {
                // Reloads the current folder so the pasted elements appear.
                await dataViewModel.SetFolderAsync(dataViewModel.CurrentSelectedFolder, false).ConfigureAwait(false);
                return true;
            }

            // The failure is logged and shown in an OK dialog whose callback does nothing; with no
            // dialog provider only the log entry remains.
            Logger.InfoFormat("Paste failed. Reason: {0}", result.Message);
            var settings = CustomDialogUiService.Ok(
                LiteralsResx.ERROR,
                result.Message,
                (dialogResult) => { },
                ColibriModule.General);
            parameters.CustomModalDialogProvider?.PushCustomModalDialog(settings);
            return false;
        }

        // ExecuteActionAsync is handed to the clipboard service rather than called here; the main
        // view model doubles as modal stack provider, and the cast yields null if it is not one.
        await colibriUiClipboardService.SetStringAsync(parameters.MainViewModel as IModalStackProvider, parameters.MainViewModel,
                LiteralsResx.DoPaste, ExecuteActionAsync)
            .ConfigureAwait(false);
        // Success means only that the action was handed over; paste failures are shown by
        // ExecuteActionAsync.
        return CommandResult.CreateSuccessCommandResult();
    }

    private async Task<ICommandResultBase> PasteElementsToFolderAsync(IPreviewFolder currentFolder,
        ICustomModalDialogProvider customModalDialogProvider,
        IMainViewModel mainViewModel,
        bool calledFromTreeButNotFromGrid)
    {
        // Uses the folder's own Oid and FolderTypeClass; no cancellation token is passed to the
        // paste.
        return await pasteCommand.ExecuteAsync(new PasteCommand.PasteParameters(currentFolder.Oid, currentFolder.FolderTypeClass,
                customModalDialogProvider, mainViewModel, calledFromTreeButNotFromGrid)).ConfigureAwait(false);
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.PrePasteColibriCommand;
}

/// <summary>
/// ParentFolderOid and FolderType feed the CanPaste check. The dialog provider, the main and data
/// view models and the tree-or-grid flag are used while pasting.
/// </summary>
public class PrePasteCommandParameters : ContextMenuParameters
{
    public PrePasteCommandParameters(Guid parentFolderOid, FolderType folderType,
        ICustomModalDialogProvider customModalDialogProvider, IMainViewModel mainViewModel,
        IDataViewModel dataViewModel, bool calledFromTreeButNotFromGrid)
    {
        ParentFolderOid = parentFolderOid;
        FolderType = folderType;
        CustomModalDialogProvider = customModalDialogProvider;
        MainViewModel = mainViewModel;
        DataViewModel = dataViewModel;
        CalledFromTreeButNotFromGrid = calledFromTreeButNotFromGrid;
    }

    public Guid ParentFolderOid { get; }

    public FolderType FolderType { get; }

    public ICustomModalDialogProvider CustomModalDialogProvider { get; }
    public IMainViewModel MainViewModel { get; }

    public IDataViewModel DataViewModel { get; }

    public bool CalledFromTreeButNotFromGrid { get; }
}

/*
 * Builds the right-click menu for a folder in the folder navigation view and runs whichever item
 * the user picks. InitContextMenu pairs each injected command with a parameter object built from
 * the folder it is given and arranges them into MenuGroups. ExecuteContextMenuCommandsAsync
 * receives only the chosen item's id. It reloads the selected folder from the
 * FolderNavigationViewModel, finds the command whose Identifier equals that id, rebuilds its
 * parameters for that folder and runs it. Both methods read ids from the same command instances,
 * so menu ids and dispatch ids stay in step. Some branches wrap the command in toasts and folder
 * refreshes, and delete defers its work to a confirmation dialog.
 */
namespace Selratia.Ui.ContextMenu;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Commands;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Main.Models;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using Selratia.Domain.Abstractions.Factory;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Domain.Interfaces.Biz.AppState;
using ObriLin.Core.MessageBox;

/// <summary>
/// Holds the injected commands and has no other state, so one instance can build menus and dispatch
/// items for any folder; everything folder-specific arrives through method arguments.
/// </summary>
public class FolderNavigationContextMenuUiService
{
    private readonly IColibriLogger logger;
    /// <summary>
    /// Each command field serves two purposes: its Identifier labels a menu item in InitContextMenu
    /// and is matched against itemId in ExecuteContextMenuCommandsAsync, and its ExecuteAsync does
    /// the work.
    /// </summary>
    private readonly PreCreateNewFolderCommand preCreateNewFolderCommand;
    private readonly PreRenameElementCommand preRenameElementCommand;
    private readonly DeleteFolderCommand deleteFolderCommand;
    private readonly IEditGroupAccessCommand editGroupAccessCommand;
    private readonly PrePasteCommand prePasteCommand;
    private readonly CopyCommand copyCommand;
    private readonly CutCommand cutCommand;
    private readonly ExportFolderToFileCommand exportToFileCommand;
    private readonly ImportFolderFromFileCommand importFromFileCommand;
    private readonly PushStandardToHubCommand pushStandardToHubCommand;
    private readonly PushStandardToHubAndForwardCommand pushStandardToHubAndForwardCommand;
    private readonly PushStandardToHubWithNewCollectionCommand pushStandardToHubWithNewCollectionCommand;
    private readonly PushAndForwardRecipeAndShadePhysicalCommand pushAndForwardRecipeAndShadePhysicalCommand;
    private readonly PushAndForwardRecipeAndShadeStandardCommand pushAndForwardRecipeAndShadeStandardCommand;
    private readonly PushRecipeToHubCommand pushRecipeToHubCommand;
    private readonly PushRecipeToHubAndForwardCommand pushRecipeToHubAndForwardCommand;
    private readonly PushRecipeToHubAndAssignCommand pushRecipeToHubAndAssignCommand;

    /// <summary>
    /// The parameter order differs from the field order. Every assignment is by name, so reordering
    /// either list is harmless as long as each argument still reaches the field of the same name.
    /// </summary>
    public FolderNavigationContextMenuUiService(
        IColibriLogger logger,
        PreCreateNewFolderCommand preCreateNewFolderCommand,
        CopyCommand copyCommand,
        CutCommand cutCommand,
        PrePasteCommand prePasteCommand,
        PreRenameElementCommand preRenameElementCommand,
        DeleteFolderCommand deleteFolderCommand,
        IEditGroupAccessCommand editGroupAccessCommand,
        ExportFolderToFileCommand exportToFileCommand,
        ImportFolderFromFileCommand importFromFileCommand,
        PushAndForwardRecipeAndShadePhysicalCommand pushAndForwardRecipeAndShadePhysicalCommand,
        PushAndForwardRecipeAndShadeStandardCommand pushAndForwardRecipeAndShadeStandardCommand,
        PushStandardToHubCommand pushStandardToHubCommand,
        PushStandardToHubWithNewCollectionCommand pushStandardToHubWithNewCollectionCommand,
        PushStandardToHubAndForwardCommand pushStandardToHubAndForwardCommand,
        PushRecipeToHubCommand pushRecipeToHubCommand,
        PushRecipeToHubAndForwardCommand pushRecipeToHubAndForwardCommand,
        PushRecipeToHubAndAssignCommand pushRecipeToHubAndAssignCommand)
    {
        this.logger = logger;
        this.preCreateNewFolderCommand = preCreateNewFolderCommand;
        this.copyCommand = copyCommand;
        this.cutCommand = cutCommand;
        this.prePasteCommand = prePasteCommand;
        this.preRenameElementCommand = preRenameElementCommand;
        this.deleteFolderCommand = deleteFolderCommand;
        this.editGroupAccessCommand = editGroupAccessCommand;
        this.exportToFileCommand = exportToFileCommand;
        this.importFromFileCommand = importFromFileCommand;
        this.pushAndForwardRecipeAndShadePhysicalCommand = pushAndForwardRecipeAndShadePhysicalCommand;
        this.pushAndForwardRecipeAndShadeStandardCommand = pushAndForwardRecipeAndShadeStandardCommand;
        this.pushStandardToHubCommand = pushStandardToHubCommand;
        this.pushStandardToHubWithNewCollectionCommand = pushStandardToHubWithNewCollectionCommand;
        this.pushStandardToHubAndForwardCommand = pushStandardToHubAndForwardCommand;
        this.pushRecipeToHubCommand = pushRecipeToHubCommand;
        this.pushRecipeToHubAndForwardCommand = pushRecipeToHubAndForwardCommand;
        this.pushRecipeToHubAndAssignCommand = pushRecipeToHubAndAssignCommand;
    }

    /// <summary>
    /// Returns the menu tree for currentFolder. The groups run in this order: paste, new folder,
    /// standard pushes to the hub, recipe pushes, copy/cut, import/export, rename/delete and group
    /// access. Nothing is executed here; the parameter objects are built from the arguments exactly
    /// as passed.
    /// </summary>
    public MenuBranch InitContextMenu(
        IModalStackProviderAndMainViewModel mainViewModel,
        IPreviewFolder currentFolder,
        RamphastosMessageBox messageBox,
        ICustomModalDialogProvider customModalDialogProvider,
        IModalStackProvider modalStackProvider,
        FolderNavigationViewModel dataViewModel)
    {
        // && binds tighter than ||, so this reads as null folder OR (root folder AND no
        // RootFolderAccess). The user state is only resolved through the ServiceLocator when the
        // folder is a root folder. Example: a non-root folder skips the permission check and gets
        // the full menu, while a root folder for a user without the permission gets an empty
        // branch.
        if (currentFolder == null ||
            currentFolder.IsRootFolder &&
            !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RootFolderAccess))
        {
            // Load DummyMenu
            return new MenuBranch("FolderNavigation", () => "", []);
        }
        // The folder-level push items pass an empty element list together with the folder's Oid
        // and FolderTypeClass, so they identify the folder rather than individual elements. Copy,
        // cut, export and delete wrap currentFolder in a one-item list instead. The delete item
        // here carries mainViewModel.CurrentViewModel and Guid.Empty, whereas execution builds its
        // own parameters with dataViewModel and a toast id.
        var menu = new MenuBranch("FolderNavigation", () => "",
            new List<MenuGroup>
            {
                new([
                    new ContextMenuItem<PrePasteCommandParameters>(
                        new PrePasteCommandParameters(
                            currentFolder.Oid,
                            currentFolder.FolderTypeClass,
                            customModalDialogProvider,
                            mainViewModel,
                            dataViewModel, true),
                        prePasteCommand, prePasteCommand.Identifier),
                ]),
                new MenuGroup(
                [
                    new ContextMenuItem<PreCreateNewFolderCommandParameters>(
                        new PreCreateNewFolderCommandParameters(currentFolder, messageBox, modalStackProvider,
                            dataViewModel), preCreateNewFolderCommand, preCreateNewFolderCommand.Identifier)
                ]),
                new MenuGroup(
                [
                    new ContextMenuItem<PushStandardToNewCollectionCommandParameters>(
                        new PushStandardToNewCollectionCommandParameters([],
                            currentFolder.FolderTypeClass,
                            mainViewModel, modalStackProvider, messageBox, currentFolder.Oid),
                        pushStandardToHubWithNewCollectionCommand,
                        pushStandardToHubWithNewCollectionCommand.Identifier),
                    new ContextMenuItem<PushStandardToHubCommandParameters>(
                        new PushStandardToHubCommandParameters(
                            [],
                            currentFolder.FolderTypeClass,
                            mainViewModel, modalStackProvider, currentFolder.Oid, mainViewModel),
                        pushStandardToHubCommand, pushStandardToHubCommand.Identifier),
                    new ContextMenuItem<PushStandardToHubCommandParameters>(
                        new PushStandardToHubCommandParameters([],
                            currentFolder.FolderTypeClass,
                            mainViewModel, modalStackProvider, currentFolder.Oid, mainViewModel),
                        pushStandardToHubAndForwardCommand, pushStandardToHubAndForwardCommand.Identifier)
                ]),
                new MenuGroup(
                [
                    new ContextMenuItem<PushRecipeToHubCommandParameters>(
                        new PushRecipeToHubCommandParameters([],
                            currentFolder.Oid,
                            currentFolder.FolderTypeClass,
                            mainViewModel),
                        pushRecipeToHubCommand, pushRecipeToHubCommand.Identifier),
                    new ContextMenuItem<PushRecipeToHubCommandParameters>(
                        new PushRecipeToHubCommandParameters([],
                            currentFolder.Oid, currentFolder.FolderTypeClass,
                            mainViewModel), pushRecipeToHubAndForwardCommand,
                        pushRecipeToHubAndForwardCommand.Identifier),
                    new ContextMenuItem<PushAndAssignRecipesCommandParameters>(
                        new PushAndAssignRecipesCommandParameters([],
                            currentFolder.Oid, currentFolder.FolderTypeClass,
                            mainViewModel,
                            mainViewModel, mainViewModel), pushRecipeToHubAndAssignCommand,
                        pushRecipeToHubAndAssignCommand.Identifier),
                    new ContextMenuItem<SendRecipeToDestinationParameters>(
                        new SendRecipeToDestinationParameters(mainViewModel,
                            mainViewModel, mainViewModel, [], currentFolder.Oid,
                            currentFolder.FolderTypeClass, true), pushAndForwardRecipeAndShadePhysicalCommand,
                        pushAndForwardRecipeAndShadePhysicalCommand.Identifier),
                    new ContextMenuItem<SendRecipeToDestinationParameters>(
                        new SendRecipeToDestinationParameters(mainViewModel,
                            mainViewModel, mainViewModel, [], currentFolder.Oid,
                            currentFolder.FolderTypeClass, false), pushAndForwardRecipeAndShadeStandardCommand,
                        pushAndForwardRecipeAndShadeStandardCommand.Identifier)
                ]),
                new MenuGroup(
                [
                    new ContextMenuItem<CopyCommand.Parameters>(
                        new CopyCommand.Parameters([currentFolder], currentFolder.FolderTypeClass, mainViewModel),
                        copyCommand, copyCommand.Identifier),
                    new ContextMenuItem<CutCommand.Parameters>(
                        new CutCommand.Parameters([currentFolder], currentFolder.FolderTypeClass), cutCommand,
                        cutCommand.Identifier),
                ]),
                new MenuGroup(
                [
                    new ContextMenuItem<ImportFromFileCommandParameters>(
                        new ImportFromFileCommandParameters(
                            currentFolder.Oid,
                            currentFolder.FolderTypeClass,
                            customModalDialogProvider,
                            mainViewModel, true),
                        importFromFileCommand, importFromFileCommand.Identifier),
                    new ContextMenuItem<ExportToFileCommandParameters>(
                        new ExportToFileCommandParameters([currentFolder], currentFolder.FolderTypeClass,
                            mainViewModel, true),
                        exportToFileCommand, exportToFileCommand.Identifier)
                ]),
                new MenuGroup(
                [
                    new ContextMenuItem<PreRenameElementCommandParameters>(
                        new PreRenameElementCommandParameters(currentFolder, currentFolder.FolderTypeClass,
                            dataViewModel, mainViewModel), preRenameElementCommand, preRenameElementCommand.Identifier),
                    new ContextMenuItem<DeleteCommandParameters>(
                        new DeleteCommandParameters([currentFolder],
                            mainViewModel.CurrentViewModel,
                            currentFolder.FolderTypeClass, Guid.Empty), deleteFolderCommand, deleteFolderCommand.Identifier)
                ]),
                new MenuGroup(
                [
                    new ContextMenuItem<EditGroupAccessCommand.GroupAccessCommandParameters>(
                        new EditGroupAccessCommand.GroupAccessCommandParameters(currentFolder),
                        editGroupAccessCommand, editGroupAccessCommand.Identifier)
                ])
            });
        return menu;
    }

    /// <summary>
    /// Runs the menu item whose command Identifier equals itemId against the folder the view model
    /// currently has selected, not the folder the menu was built for. Branches are tested in order
    /// and the first match returns. A null itemId throws at the first Equals call, and an id that
    /// matches nothing reaches the exception at the end.
    /// </summary>
    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(
        string itemId,
        RamphastosMessageBox messageBox,
        ICustomModalDialogProvider customModalDialogProvider,
        IModalStackProviderAndMainViewModel mainViewModel,
        FolderNavigationViewModel dataViewModel,
        CancellationToken cancellationToken = default)
    {
        // The linked source is cancelled either by the caller's token or by the paste toast's
        // cancel action, and only the second stays local to this call. Only the paste, new-folder,
        // copy and cut commands and the delete Task.Run calls receive linkedToken.Token. The other
        // branches use cancellationToken directly, so the toast cancel cannot reach them.
        var linkedToken = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // The selection is loaded before itemId is examined. An empty selection therefore returns
        // a failed result even for an unknown id, instead of throwing below.
        var currentSelectedFolder = await dataViewModel.CurrentSelectedFolderLoadForNavigation(cancellationToken).ConfigureAwait(false);

        if (currentSelectedFolder == null)
        {
            logger.Debug("No folder selected.");
            return new CommandResult(false, LiteralsResx.EMPTY);
        }
        // Cached once because most branches need the folder type when building their parameters.
        var currentFolderType = currentSelectedFolder.FolderTypeClass;

        // Paste shows a cancellable toast while it runs. The toast's callback cancels linkedToken,
        // which is the token handed to the paste command.
        if (itemId.Equals(prePasteCommand.Identifier))
        {
            var toastr = await dataViewModel.CreateToastrAsync(
                    $"{LiteralsResx.PastingInFolder} {currentSelectedFolder.Name}",
                    LiteralsResx.PASTING,
                    ToastrTypeEnum.Information, ToastrMessageTypeEnum.Message, 2, 1,
                    () => linkedToken.Cancel())
                .ConfigureAwait(false);
            
            // The last argument is true, the same value the menu's paste item uses, so a paste
            // started from either place gets identical parameters.
            var commandResult = await prePasteCommand.ExecuteAsync(new PrePasteCommandParameters(
                    currentSelectedFolder.Oid, currentFolderType,
                    customModalDialogProvider, mainViewModel, dataViewModel, true),
                    linkedToken.Token)
                .ConfigureAwait(false);

            // Runs once ExecuteAsync returns, whatever commandResult reports, and marks the toast
            // as done.
            await dataViewModel.UpdateToastrProgressAsync(toastr,
                $"{LiteralsResx.PastingInFolder} {currentSelectedFolder.Name} {LiteralsResx.DONE}",
                2, 2).ConfigureAwait(false);
            
            // The refresh uses the caller's token, so cancelling from the toast stops the paste
            // but not this reload of the target folder.
            await dataViewModel.RefreshFolderAsync(currentSelectedFolder, cancellationToken).ConfigureAwait(false);
            return commandResult;
        }

        if (itemId.Equals(preCreateNewFolderCommand.Identifier))
        {
            // mainViewModel fills the modal-stack slot here, whereas InitContextMenu passes a
            // separate modalStackProvider in the same position.
            return await preCreateNewFolderCommand.ExecuteAsync(
                new PreCreateNewFolderCommandParameters(currentSelectedFolder, messageBox, mainViewModel, dataViewModel),
                linkedToken.Token).ConfigureAwait(false);
        }

        if (itemId.Equals(copyCommand.Identifier))
        {
            // Copy and cut put the folder into a one-element list, the same shape InitContextMenu
            // uses.
            var commandResult = await copyCommand.ExecuteAsync(
                new CopyCommand.Parameters([currentSelectedFolder], currentFolderType, mainViewModel), linkedToken.Token).ConfigureAwait(false);

            // The confirmation toast is raised whatever the copy result, with the folder name
            // filled into the resource format string.
            dataViewModel.CreateToastr(string.Format(LiteralsResx.FolderCopiedMessage, currentSelectedFolder.Name), LiteralsResx.FolderCopied,
                ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastInfo);
            return commandResult;
        }

        if (itemId.Equals(cutCommand.Identifier))
        {
            // Same pattern as copy, except CutCommand.Parameters takes no view model.
            var commandResult = await cutCommand.ExecuteAsync(
                new CutCommand.Parameters([currentSelectedFolder], currentFolderType), linkedToken.Token).ConfigureAwait(false);

            dataViewModel.CreateToastr(string.Format(LiteralsResx.FolderCutMessage, currentSelectedFolder.Name), LiteralsResx.FolderCutTitle,
                ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastInfo);
            return commandResult;
        }

        if (itemId.Equals(preRenameElementCommand.Identifier))
        {
            // Uses the caller's token rather than linkedToken. The rename itself is left to the
            // command and the view models it is given.
            return await preRenameElementCommand.ExecuteAsync(
                new PreRenameElementCommandParameters(
                    currentSelectedFolder, currentFolderType, dataViewModel, mainViewModel), cancellationToken).ConfigureAwait(false);
        }
        
        // Delete asks first. The yes/no dialog is pushed with a callback, and the method returns
        // success straight away, before the user has answered.
        if (itemId.Equals(deleteFolderCommand.Identifier))
        {
            var message = string.Format(LiteralsResx.DoYouReallyWantDeleteFolder0, currentSelectedFolder.Name);
            dataViewModel.PushCustomModalDialog(CustomDialogUiService.YesNo(LiteralsResx.DELETE, 
                message, 
                result =>
                {
                    // Any response other than Yes closes the dialog with nothing deleted.
                    if (result.MyResponse == YesNoDialogSettings.Yes)
                    {
                        // The outer Task.Run returns the inner task and neither is awaited, so the
                        // deletion runs in the background after the callback returns. The
                        // try/catch inside is the only place its errors are handled.
                        Task.Run(() =>
                        {
                            return Task.Run(async () =>
                            {

                                try
                                {
                                    // ShowLoading is undone by ShowNotLoading on both the normal
                                    // path and the exception path, so the loading state does not
                                    // outlive the attempt.
                                    dataViewModel.ShowLoading(LiteralsResx.Deleting);
                                    // Reads the view model's selection at confirmation time to
                                    // pick the toast style. The deletion below uses
                                    // currentSelectedFolder, captured when the item was run.
                                    var colibriModule = FolderModuleType.FromFolderType(dataViewModel.CurrentSelectedFolder.FolderTypeClass);
                                    // The returned toast id goes into DeleteCommandParameters, and
                                    // later progress updates target that id.
                                    var toastrOid =
                                        await dataViewModel
                                            .CreateToastrAsync(LiteralsResx.Deleting, LiteralsResx.INFORMATION,
                                                ToastModel.FromColibriModule(colibriModule).TypeEnum,
                                                ToastrMessageTypeEnum.Message, 5, 0)
                                            .ConfigureAwait(false);
                                    // The parent is fetched before the folder is deleted so the
                                    // view has somewhere to refresh and move to afterwards.
                                    var parentFolder = currentSelectedFolder.GetParentFolderPreview();
                                    
                                    // The folder is passed as a one-item list with dataViewModel,
                                    // unlike the menu's version, which used Guid.Empty and
                                    // mainViewModel.CurrentViewModel.
                                    var deletionResult = await deleteFolderCommand.ExecuteAsync(new DeleteCommandParameters([currentSelectedFolder], dataViewModel, currentSelectedFolder.FolderTypeClass, toastrOid), cancellationToken).ConfigureAwait(false);

                                    dataViewModel.ShowNotLoading();

                                    if (deletionResult.Success)
                                    {
                                        // A null, empty or whitespace-only message leaves the
                                        // toast as it was; only a real message updates it, at 5 of
                                        // 5.
                                        if (!string.IsNullOrWhiteSpace(deletionResult.Message))
                                        {
                                            await dataViewModel.UpdateToastrProgressAsync(toastrOid, deletionResult.Message, 5, 5);
                                        }

                                        // The parent is refreshed before SetFolderAsync navigates
                                        // to it, so the view lands on content that no longer lists
                                        // the deleted folder.
                                        await dataViewModel.RefreshFolderAsync(parentFolder, cancellationToken).ConfigureAwait(false);
                                        await dataViewModel.SetFolderAsync(parentFolder).ConfigureAwait(false);
                                    }
                                    else
                                    {
                                        // On failure the view stays on the current folder and the
                                        // command's message is both logged and shown to the user.
                                        logger.ErrorFormat("Could not successfully delete the selected entities. Reason: '{0}.", deletionResult.Message);
                                        dataViewModel.ShowMessage(deletionResult.Message, LiteralsResx.ERROR, ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastError);
                                    }
                                }
                                catch (Exception e)
                                {
                                    dataViewModel.ShowNotLoading();
                                    // Exceptions from the dialog callback path end here because no
                                    // caller awaits this task.
                                    dataViewModel.ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI, nameof(ExecuteContextMenuCommandsAsync));
                                }
                            }, linkedToken.Token);
                        }, linkedToken.Token);
                    }
                }, false, ColibriModule.General));

            // This signals that the dialog was shown, not that anything was deleted.
            return CommandResult.CreateSuccessCommandResult();
        }

        if (itemId.Equals(editGroupAccessCommand.Identifier))
        {
            // ConfigureAwait(true) resumes on the captured context, unlike the other branches,
            // which use false.
            return await editGroupAccessCommand.ExecuteAsync(
                new EditGroupAccessCommand.GroupAccessCommandParameters(currentSelectedFolder), cancellationToken).ConfigureAwait(true);
        }

        if (itemId.Equals(importFromFileCommand.Identifier))
        {
            // Import and export pass true as the final argument, matching the values in the menu
            // items.
            var commandResult = await importFromFileCommand.ExecuteAsync(
                new ImportFromFileCommandParameters(
                    currentSelectedFolder.Oid,
                    currentSelectedFolder.FolderTypeClass,
                    customModalDialogProvider,
                    mainViewModel, true), cancellationToken).ConfigureAwait(false);

            // The folder is reloaded only after a successful import; a failed result is returned
            // without a refresh.
            if (commandResult.Success)
            {
                await dataViewModel.RefreshFolderAsync(currentSelectedFolder, cancellationToken).ConfigureAwait(false);
            }

            return commandResult;
        }

        if (itemId.Equals(pushRecipeToHubCommand.Identifier))
        {
            // The recipe pushes work on the whole folder. The element list is empty and the folder
            // is identified by its Oid and FolderTypeClass.
            return await pushRecipeToHubCommand.ExecuteAsync(new PushRecipeToHubCommandParameters([], currentSelectedFolder.Oid,
                currentSelectedFolder.FolderTypeClass,
                mainViewModel), cancellationToken).ConfigureAwait(false);
        }

        if (itemId.Equals(pushRecipeToHubAndForwardCommand.Identifier))
        {
            // Uses the same parameter type as the plain push; only the command that receives it
            // differs.
            return await pushRecipeToHubAndForwardCommand.ExecuteAsync(new PushRecipeToHubCommandParameters([], currentSelectedFolder.Oid, currentSelectedFolder.FolderTypeClass,
                mainViewModel), cancellationToken).ConfigureAwait(false);
        }

        if (itemId.Equals(pushRecipeToHubAndAssignCommand.Identifier))
        {
            // mainViewModel fills all three view-model slots, as in the menu item.
            return await pushRecipeToHubAndAssignCommand.ExecuteAsync(new PushAndAssignRecipesCommandParameters([], currentSelectedFolder.Oid, currentSelectedFolder.FolderTypeClass, mainViewModel,
                mainViewModel, mainViewModel), cancellationToken).ConfigureAwait(false);
        }

        if (itemId.Equals(pushStandardToHubWithNewCollectionCommand.Identifier))
        {
            // The standard pushes take their modal stack from dataViewModel.Root. The as cast
            // yields null when Root is not an IModalStackProvider, whereas the menu items receive
            // modalStackProvider directly.
            return await pushStandardToHubWithNewCollectionCommand.ExecuteAsync(new PushStandardToNewCollectionCommandParameters([], currentSelectedFolder.FolderTypeClass,
                mainViewModel, dataViewModel.Root as IModalStackProvider, messageBox, currentSelectedFolder.Oid), cancellationToken).ConfigureAwait(false);
        }

        if (itemId.Equals(pushStandardToHubCommand.Identifier))
        {
            return await pushStandardToHubCommand.ExecuteAsync(new PushStandardToHubCommandParameters([], currentSelectedFolder.FolderTypeClass,
                mainViewModel, dataViewModel.Root as IModalStackProvider, currentSelectedFolder.Oid, mainViewModel), cancellationToken).ConfigureAwait(false);
        }

        if (itemId.Equals(pushStandardToHubAndForwardCommand.Identifier))
        {
            // Built exactly like the plain standard push on the lines above; only the executing
            // command differs.
            return await pushStandardToHubAndForwardCommand.ExecuteAsync(new PushStandardToHubCommandParameters([], currentSelectedFolder.FolderTypeClass,
                mainViewModel, dataViewModel.Root as IModalStackProvider, currentSelectedFolder.Oid, mainViewModel), cancellationToken).ConfigureAwait(false);
        }

        if (itemId.Equals(pushAndForwardRecipeAndShadePhysicalCommand.Identifier))
        {
            // Both send commands share SendRecipeToDestinationParameters and differ only in the
            // final flag, true here and false in the next branch, matching InitContextMenu.
            return await pushAndForwardRecipeAndShadePhysicalCommand.ExecuteAsync(new SendRecipeToDestinationParameters(mainViewModel, mainViewModel, mainViewModel, [], currentSelectedFolder.Oid,
                currentSelectedFolder.FolderTypeClass, true), cancellationToken).ConfigureAwait(false);
        }

        if (itemId.Equals(pushAndForwardRecipeAndShadeStandardCommand.Identifier))
        {
            return await pushAndForwardRecipeAndShadeStandardCommand.ExecuteAsync(new SendRecipeToDestinationParameters(mainViewModel, mainViewModel, mainViewModel, [], currentSelectedFolder.Oid,
                currentSelectedFolder.FolderTypeClass, false), cancellationToken).ConfigureAwait(false);
        }

        if (itemId.Equals(exportToFileCommand.Identifier))
        {
            // The one-item folder list and the final true match the menu's export item.
            var commandResult = await exportToFileCommand.ExecuteAsync(new ExportToFileCommandParameters([currentSelectedFolder], currentSelectedFolder.FolderTypeClass, mainViewModel, true), cancellationToken).ConfigureAwait(false);

            // As with import, a failed result skips the refresh.
            if (commandResult.Success)
            {
                await dataViewModel.RefreshFolderAsync(currentSelectedFolder, cancellationToken).ConfigureAwait(false);
            }

            return commandResult;
        }

        // Reached only when a folder is selected and itemId equals none of the command identifiers
        // above.
        throw new InvalidOperationException(string.Format("Unknown command id '{0}'", itemId));
    }
}

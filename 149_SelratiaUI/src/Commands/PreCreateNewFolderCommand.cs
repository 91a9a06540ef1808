/*
 * Creates a folder from a context-menu action in two stages. OnExecuteAsync pushes a small modal
 * with a name field and returns at once. The accept action validates the name, calls
 * CreateNewFolderCommand for either a top-level folder (root selected) or a child of the selected
 * folder, and reports failure in a message box. After a successful create, a background task waits
 * a second, refreshes the navigation tree and opens the new folder. Availability depends on the
 * root-folder permission and on CreateNewFolderCommand being enabled.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Modal;
using FluentValidation.Results;
using ObriLin.Core.MessageBox;
using Selratia.Framework.Architecture;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Commands;

/// <summary>
/// This command is used to create a new folder in Ramphastos. 
/// The folder will be created with the name entered in the text box. 
/// If the folder was created successfully, it is opened.
/// </summary>
public class PreCreateNewFolderCommand(
    IColibriLoggerSingleton logger,
    CreateNewFolderCommand createNewFolderCommand,
    IObjectFactory objectFactory,
    IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    : BaseCommandAsyncWithBaseResult<PreCreateNewFolderCommandParameters>(logger, objectFactory),
        IContextMenuCommand<PreCreateNewFolderCommandParameters>
{
    /// <summary>
    /// The reason text is dropped; only the flag decides menu availability.
    /// </summary>
    public bool CanExecute(PreCreateNewFolderCommandParameters contextMenuParameters)
    {
        var (canExecute, _) = CanExecuteInternal(contextMenuParameters);
        return canExecute;
    }


    /// <summary>
    /// The root folder is refused unless the user's claims carry RootFolderAccess; every other
    /// folder, and null parameters or a null selected folder, fall through to
    /// CreateNewFolderCommand.IsEnabled with an empty reason.
    /// </summary>
    private Tuple<bool, string> CanExecuteInternal(PreCreateNewFolderCommandParameters contextMenuParameters)
    {
        if (contextMenuParameters?.SelectedFolder?.IsRootFolder is true &&
            colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.RootFolderAccess) == false)
        {
            return new Tuple<bool, string>(false, LiteralsResx.USER_HAS_NO_PERMISSIONS);
        }

        return new Tuple<bool, string>(createNewFolderCommand.IsEnabled, "");
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.PreCreateNewFolderColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(PreCreateNewFolderCommandParameters parameters,
        CancellationToken cancellationToken)
    {
        // The same view model supplies the typed name to the accept action and receives its
        // validation error.
        var folderNameViewModel = new ChangeNameViewModel(this.Logger)
        {
            NameLabelText = LiteralsResx.NAME,
        };

        TriggerModalDialog(async () =>
            {
                // The name is validated on every accept; an invalid name writes the validator's
                // messages into ErrorMessage and returns false without calling the create command.
                var folderNameValidator = new FolderNameValidator(false);
                string newFolderName = folderNameViewModel.Name ?? string.Empty;
                ValidationResult result = folderNameValidator.Validate(newFolderName);
                if (!result.IsValid)
                {
                    folderNameViewModel.ErrorMessage = result.ToString();
                    return false;
                }

                // The root flag defaults to false when no folder is selected, but
                // CreateNewFolderAsync then fails before it is used.
                var commandResult = 
                    await CreateNewFolderAsync(newFolderName, parameters.SelectedFolder, parameters.SelectedFolder?.IsRootFolder ?? false,
                        cancellationToken)
                        .ConfigureAwait(false);
                //feedback from save new folder
                if (commandResult.Success == false)
                {
                    // A failed create is shown in the message box and the action still returns
                    // true, unlike a validation error, which returns false.
                    parameters.RamphastosFolderMessageBox.Show(commandResult.Message, "", MessageBoxButtons.Ok);
                }
                else
                {
                    // If the result is not the folder-created type, or carries no new folder,
                    // there is nothing to navigate to.
                    var folderCreatedResult = commandResult as CreateNewFolderCommand.CreateNewFolderCommandCommandResult;
                    var newFolder = folderCreatedResult?.NewChildFolder;
                    if (newFolder is null)
                        return true;
                    
                    // The accept action returns true without awaiting this task. The refresh runs
                    // first so the new folder is in the navigation tree before SetFolderAsync
                    // selects it. The one-second delay cannot be cancelled, while the refresh uses
                    // the command's token.
                    Task.Run(async () =>
                    {
                        await Task.Delay(1000, CancellationToken.None).ConfigureAwait(false);
                        
                        await parameters.FolderNavigationViewModel.RefreshFolderAsync(newFolder, cancellationToken).ConfigureAwait(false);
                        await parameters.FolderNavigationViewModel.SetFolderAsync(newFolder).ConfigureAwait(false);
                    }, CancellationToken.None);
                }
                return true;
            }, folderNameViewModel, LiteralsResx.CreateFolder, LiteralsResx.CreateFolder, LiteralsResx.CANCEL,
            parameters.ModalStackProvider);

        // Returns success as soon as the dialog is pushed, before the user accepts or cancels; the
        // create's own outcome is reported inside the dialog.
        return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// Both guards log and return without showing anything, so the command still reports success.
    /// </summary>
    private void TriggerModalDialog(Func<Task<bool>> modalAction, ChangeNameViewModel folderNameViewModel, 
        string title, string acceptButtonString, string cancelButtonName, IModalStackProvider? modalStackProvider)
    {
        if (folderNameViewModel == null)
        {
            Logger.Debug("folderNameViewModel was null. No modal dialog.");
            return;
        }

        if (modalStackProvider is null)
        {
            Logger.Warn("Root is not an IModalStackProvider. No modal dialog.");
            return;
        }

        // The cancel callback only yields briefly and returns true.
        modalStackProvider.ModalStackViewModel.PushModalDialog(title, folderNameViewModel, acceptButtonString,
            cancelButtonName, 
            modalAction,
            async () =>
            {
                //close the dialog
                await Task.Delay(1).ConfigureAwait(false);
                return true;
            }, Ui.Modal.Models.ModalDialogSize.Small);
    }

    /// <summary>
    /// A null folder fails with the EMPTY message. The root case needs only the selected folder's
    /// FolderTypeClass; otherwise the selected folder is wrapped as a LibraryFolder and used as the
    /// parent.
    /// </summary>
    private async Task<ICommandResultBase> CreateNewFolderAsync(string folderName, IPreviewFolder? selectedFolder, bool isRootFolderSelected,
        CancellationToken cancellationToken)
    {
        if (selectedFolder == null)
        {
            Logger.Debug("No folder selected.");
            return new CommandResult(false, LiteralsResx.EMPTY);
        }

        if (isRootFolderSelected)
        {
            // create a new top level folder
            return
                await createNewFolderCommand.ExecuteAsync(
                    new CreateNewFolderCommand.ParametersForTopLevelFolder(folderName, selectedFolder.FolderTypeClass),
                    cancellationToken).ConfigureAwait(false);
        }

        //create a new child folder of boardFolder.
        return
            await createNewFolderCommand.ExecuteAsync(
                new CreateNewFolderCommand.ParametersForChildFolder(folderName, LibraryFolder.Create(selectedFolder)),
                cancellationToken).ConfigureAwait(false);
    }
}

/// <summary>
/// Built by the caller, it carries four things: the folder the menu was opened on, the message box
/// for create errors, the modal stack the name dialog is pushed onto, and the navigation view model
/// that refreshes and opens the new folder.
/// </summary>
public class PreCreateNewFolderCommandParameters(IPreviewFolder? selectedFolder,
        RamphastosMessageBox messageBox, IModalStackProvider modalStackProvider, FolderNavigationViewModel folderNavigationViewModel) :
    ContextMenuParameters
{
    public IPreviewFolder? SelectedFolder { get; } = selectedFolder;
    public RamphastosMessageBox RamphastosFolderMessageBox { get; } = messageBox;
    public IModalStackProvider ModalStackProvider { get; } = modalStackProvider;
    public readonly FolderNavigationViewModel FolderNavigationViewModel = folderNavigationViewModel;
}

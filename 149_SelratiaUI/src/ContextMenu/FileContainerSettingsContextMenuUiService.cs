/*
 * Builds a two-item context menu, with edit and delete, for a file container settings view model
 * and runs the command whose id the menu reports. Both ids are the nameof of their command classes
 * and are shared by the menu items and the dispatcher. Each dispatch builds new Parameters from
 * the view model passed in, awaits the command and returns its result, and unknown ids throw
 * InvalidOperationException.
 */
namespace Selratia.Ui.ContextMenu;

using Selratia.Domain.Commands;
using Selratia.Ui.Commands;
using Selratia.Ui.CustomPropertyEditor.ViewModels;
using Selratia.Ui.Main.Models;
using ObriLin.Core.MessageBox;

public class FileContainerSettingsContextMenuUiService
{
    private const string EditFileContainerSettingsCommandId = nameof(EditFileContainerSettingsCommand);
    private const string DeleteFileContainerSettingsCommandId = nameof(DeleteFileContainerSettingsCommand);

    private readonly EditFileContainerSettingsCommand editFileContainerSettingsCommand;
    private readonly DeleteFileContainerSettingsCommand deleteFileContainerSettingsCommand;

    public FileContainerSettingsContextMenuUiService(
        EditFileContainerSettingsCommand editFileContainerSettingsCommand,
        DeleteFileContainerSettingsCommand deleteFileContainerSettingsCommand
    )
    {
        this.editFileContainerSettingsCommand = editFileContainerSettingsCommand;
        this.deleteFileContainerSettingsCommand = deleteFileContainerSettingsCommand;
    }

    /// <summary>
    /// Unlike the other menu builders, this one takes only the view model, and the items'
    /// Parameters are bound to it when the menu is built.
    /// </summary>
    public MenuBranch InitContextMenu(FileContainerSettingsViewModel fileContainerSettingsViewModel)
    {
        return new MenuBranch(
            "FileContainer",
            () => "",
            [
                new MenuGroup(
                [
                    new ContextMenuItem<EditFileContainerSettingsCommand.Parameters>(
                        new EditFileContainerSettingsCommand.Parameters(fileContainerSettingsViewModel),
                        editFileContainerSettingsCommand,
                        EditFileContainerSettingsCommandId,
                        false
                    ),
                    new ContextMenuItem<DeleteFileContainerSettingsCommand.Parameters>(
                        new DeleteFileContainerSettingsCommand.Parameters(fileContainerSettingsViewModel),
                        deleteFileContainerSettingsCommand,
                        DeleteFileContainerSettingsCommandId,
                        false
                    ),
                ]),
            ]
        );
    }

    /// <summary>
    /// Edit is tested before delete, and because the ids differ, each id reaches exactly one
    /// command. A null itemId throws NullReferenceException at the first Equals.
    /// </summary>
    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(
        string itemId,
        FileContainerSettingsViewModel fileContainerSettingsViewModel,
        RamphastosMessageBox messageBox,
        CancellationToken cancellationToken = default
    )
    {
        if (itemId.Equals(EditFileContainerSettingsCommandId))
        {
            return await editFileContainerSettingsCommand
                .ExecuteAsync(new EditFileContainerSettingsCommand.Parameters(fileContainerSettingsViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        if (itemId.Equals(DeleteFileContainerSettingsCommandId))
        {
            return await deleteFileContainerSettingsCommand
                .ExecuteAsync(new DeleteFileContainerSettingsCommand.Parameters(fileContainerSettingsViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        // Any id not defined in this class ends here, including ids used by the other context
        // menus.
        throw new InvalidOperationException($"Unknown command id '{itemId}'");
    }
}

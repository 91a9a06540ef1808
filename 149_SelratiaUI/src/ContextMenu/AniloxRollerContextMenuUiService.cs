/*
 * Offers edit and delete entries for an anilox roller editor and runs the one the user chooses.
 * InitContextMenu always builds both items, each bound to the given editor view model and an id.
 * Whether an item shows depends on its command's IsEnabled and CanExecute, checked through
 * ContextMenuItem. ExecuteContextMenuCommandsAsync matches the id and runs the command with
 * parameters rebuilt from the view model it receives.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Ui.AniloxRollerEditor.ViewModels;
using Selratia.Ui.Commands;
using Selratia.Ui.Main.Models;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.ContextMenu;

public class AniloxRollerContextMenuUiService
{
    #region EditAniloxRollerCommand

    /// <summary>
    /// Shared by the menu item and the dispatcher. It must differ from the delete id so that each
    /// id reaches its own branch.
    /// </summary>
    private const string EditAniloxRollerCommandId = "EditAniloxRollerCommand";

    private readonly EditAniloxRollerCommand editAniloxRollerCommand;
    #endregion

    #region DeleteAniloxRollerCommand

    private const string DeleteAniloxRollerCommandId = "DeleteAniloxRollerCommand";

    private readonly DeleteAniloxRollerCommand deleteAniloxRollerCommand;
    #endregion

    public AniloxRollerContextMenuUiService(EditAniloxRollerCommand editAniloxRollerCommand,
        DeleteAniloxRollerCommand deleteAniloxRollerCommand)
    {
        this.editAniloxRollerCommand = editAniloxRollerCommand;
        this.deleteAniloxRollerCommand = deleteAniloxRollerCommand;
    }

    /// <summary>
    /// Item order is fixed: edit first, delete second.
    /// </summary>
    public MenuBranch InitContextMenu(AniloxRollerEditorBaseViewModel aniloxRollerEditorBaseViewModel)
    {
        var contextMenu = new MenuBranch("AniloxRoller",
            () => "",
            [
                new MenuGroup(new List<MenuNode>
                {
                    new ContextMenuItem<EditAniloxRollerCommand.Parameters>(new EditAniloxRollerCommand.Parameters(aniloxRollerEditorBaseViewModel), editAniloxRollerCommand,
                        EditAniloxRollerCommandId),
                    new ContextMenuItem<DeleteAniloxRollerCommand.Parameters>(new DeleteAniloxRollerCommand.Parameters(aniloxRollerEditorBaseViewModel), deleteAniloxRollerCommand,
                        DeleteAniloxRollerCommandId)
                })
            ]);

        return contextMenu;
    }

    /// <summary>
    /// There is no try/catch or logging here, so a command failure or an unknown id propagates
    /// straight to the caller. A null itemId throws NullReferenceException from Equals.
    /// </summary>
    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(string itemId,
        AniloxRollerEditorBaseViewModel aniloxRollerEditorBaseViewModel,
        RamphastosMessageBox messageBox,
        CancellationToken cancellationToken = default)
    {
        if (itemId.Equals(EditAniloxRollerCommandId))
        {
            var result = await editAniloxRollerCommand.ExecuteAsync(new EditAniloxRollerCommand.Parameters(aniloxRollerEditorBaseViewModel), cancellationToken).ConfigureAwait(false);
            return result;
        }

        if (itemId.Equals(DeleteAniloxRollerCommandId))
        {
            var result = await deleteAniloxRollerCommand.ExecuteAsync(new DeleteAniloxRollerCommand.Parameters(aniloxRollerEditorBaseViewModel), cancellationToken).ConfigureAwait(false);
            return result;
        }

        throw new InvalidOperationException($"Unknown command id '{itemId}'");
    }
}

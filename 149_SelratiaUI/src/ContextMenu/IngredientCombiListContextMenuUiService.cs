/*
 * Builds a five-item context menu for an ingredient combination list editor (edit, delete, clone,
 * copy to clipboard and paste) and sends a selected item id to the matching injected command.
 * InitContextMenu wraps each command with a parameter object bound to the editor view model and a
 * string id. ExecuteContextMenuCommandsAsync checks the id against the same constants in turn and
 * runs the matching command with freshly built parameters. Only the delete command receives the
 * message box, both in the menu and on dispatch. Ids outside the five constants raise
 * InvalidOperationException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.EditIngredientCombiList.ViewModels;
using Selratia.Ui.Main.Models;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.ContextMenu;

public class IngredientCombiListContextMenuUiService
{
    private const string EditCombiListCommandId = "EditCombiListCommand";
    private readonly EditIngredientCombiListCommand editCombiListCommand;
    private const string DeleteCombiListCommandId = "DeleteCombiListCommand";
    private readonly DeleteIngredientCombiListCommand deleteCombiListCommand;
    private const string CloneCombiListCommandId = "CloneCombiListCommand";
    private readonly CloneIngredientCombiListCommand cloneCombiListCommand;
    private const string CopyToClipboardCommandId = "CopyToClipboardIngredientCombiListCommand";
    private readonly CopyToClipboardIngredientCombiListCommand copyToClipboardCommand;
    private const string PasteFromClipboardCommandId = "PasteFromClipboardCommand";
    private readonly PasteIngredientCombiListCommand pasteFromClipboardCommand;

    /// <summary>
    /// The five commands are stored as given and reused by every menu and dispatch call of this
    /// instance.
    /// </summary>
    public IngredientCombiListContextMenuUiService(EditIngredientCombiListCommand editCombiListCommand,
        DeleteIngredientCombiListCommand deleteCombiListCommand,
        CloneIngredientCombiListCommand cloneCombiListCommand,
        CopyToClipboardIngredientCombiListCommand copyToClipboardCommand,
        PasteIngredientCombiListCommand pasteFromClipboardCommand)
    {
        this.editCombiListCommand = editCombiListCommand;
        this.deleteCombiListCommand = deleteCombiListCommand;
        this.cloneCombiListCommand = cloneCombiListCommand;
        this.copyToClipboardCommand = copyToClipboardCommand;
        this.pasteFromClipboardCommand = pasteFromClipboardCommand;
    }

    /// <summary>
    /// All five leaves sit in one MenuGroup in this order. The parameters attached to each leaf are
    /// created here, once per menu, and are separate objects from those
    /// ExecuteContextMenuCommandsAsync builds.
    /// </summary>
    public MenuBranch InitContextMenu(IngredientCombiListEditorViewModel ingredientCombiListEditorViewModel,
        RamphastosMessageBox messageBox)
    {
        return new MenuBranch( // Root node
            "IngredientCombiList", // Root node id
            () => "", // Title getter for root node
            [
                new MenuGroup([
                    new ContextMenuItem<EditIngredientCombiListCommand.Parameters>( // Menu item leaf
                        new EditIngredientCombiListCommand.Parameters(ingredientCombiListEditorViewModel),
                        editCombiListCommand,
                        EditCombiListCommandId
                    ),
                    new ContextMenuItem<DeleteIngredientCombiListCommand.Parameters>( // Menu item leaf
                        new DeleteIngredientCombiListCommand.Parameters(ingredientCombiListEditorViewModel, messageBox),
                        deleteCombiListCommand,
                        DeleteCombiListCommandId
                    ),
                    new ContextMenuItem<CloneIngredientCombiListCommand.Parameters>( // Menu item leaf
                        new CloneIngredientCombiListCommand.Parameters(ingredientCombiListEditorViewModel),
                        cloneCombiListCommand,
                        CloneCombiListCommandId
                    ),
                    new ContextMenuItem<CopyToClipboardIngredientCombiListCommand.Parameters>( // Menu item leaf
                        new CopyToClipboardIngredientCombiListCommand.Parameters(ingredientCombiListEditorViewModel),
                        copyToClipboardCommand,
                        CopyToClipboardCommandId
                    ),
                    new ContextMenuItem<PasteIngredientCombiListCommand.Parameters>( // Menu item leaf
                        new PasteIngredientCombiListCommand.Parameters(ingredientCombiListEditorViewModel),
                        pasteFromClipboardCommand,
                        PasteFromClipboardCommandId
                    ),
                ]),
            ]
        );
    }

    /// <summary>
    /// Each branch returns as soon as its id matches, and the id constants are all distinct, so at
    /// most one command runs per call. The parameters built here mirror the leaf parameters from
    /// InitContextMenu, so a change to one constructor call needs the same change in both methods.
    /// </summary>
    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(string itemId,
        IngredientCombiListEditorViewModel ingredientCombiListEditorViewModel, RamphastosMessageBox messageBox,
        CancellationToken cancellationToken = default)
    {
        if (itemId.Equals(EditCombiListCommandId))
        {
            return await editCombiListCommand
                .ExecuteAsync(new EditIngredientCombiListCommand.Parameters(ingredientCombiListEditorViewModel),
                    cancellationToken)
                .ConfigureAwait(false);
        }

        // The ! operators on this call have no run-time effect. The message box is forwarded here
        // just as in the delete leaf of the menu.
        if (itemId.Equals(DeleteCombiListCommandId))
        {
            return await deleteCombiListCommand.ExecuteAsync(
                    new DeleteIngredientCombiListCommand.Parameters(ingredientCombiListEditorViewModel,
                            messageBox)!,
                    cancellationToken)!
                .ConfigureAwait(false);
        }

        if (itemId.Equals(CloneCombiListCommandId))
        {
            return await cloneCombiListCommand.ExecuteAsync(
                    new CloneIngredientCombiListCommand.Parameters(ingredientCombiListEditorViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        // The copy id "CopyToClipboardIngredientCombiListCommand" and the paste id
        // "PasteFromClipboardCommand" differ in form. Only exact equality with the constant
        // matters.
        if (itemId.Equals(CopyToClipboardCommandId))
        {
            return await copyToClipboardCommand.ExecuteAsync(
                new CopyToClipboardIngredientCombiListCommand.Parameters(ingredientCombiListEditorViewModel),
                cancellationToken).ConfigureAwait(false);
        }
        
        if (itemId.Equals(PasteFromClipboardCommandId))
        {
            return await pasteFromClipboardCommand.ExecuteAsync(
                new PasteIngredientCombiListCommand.Parameters(ingredientCombiListEditorViewModel),
                cancellationToken).ConfigureAwait(false);
        }

        // An unknown, empty or differently cased id ends here after all five comparisons fail.
        throw new InvalidOperationException($"Unknown command id '{itemId}'");
    }
}

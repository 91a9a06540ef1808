/*
 * Builds the thickness definition context menu and runs the command chosen from it. Four injected
 * commands (paste, edit, delete, calibrate) are each paired with parameters bound to the editor
 * view model and a string id. ExecuteContextMenuCommandsAsync matches an incoming id against those
 * same constants and runs the command with new parameters built from the view model it receives.
 * Nothing else links the menu and the dispatch, so their id constants and parameter construction
 * must stay in step.
 */
using Selratia.Ui.Commands;
using Selratia.Ui.Main.Models;
using Selratia.Ui.ThicknessDefinitionEditor.ViewModels;
using ObriLin.Core.MessageBox;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.ContextMenu;

public class ThicknessDefinitionContextMenuUiService
{
    private const string EditThicknessDefinitionCommandId = "EditThicknessDefinitionCommand";
    private readonly EditThicknessDefinitionCommand editThicknessDefinitionCommand;
    private const string DeleteThicknessDefinitionCommandId = "DeleteThicknessDefinitionCommand";
    private readonly DeleteThicknessDefinitionCommand deleteThicknessDefinitionCommand;
    private const string CalibrateThicknessDefinitionCommandId = "CalibrateThicknessDefinitionCommand";
    private readonly CalibrateThicknessDefinitionCommand calibrateThicknessDefinitionCommand;
    private const string PasteThicknessDefinitionCommandId = "PasteThicknessDefinitionCommand";
    private readonly PasteThicknessDefinitionCommand pasteThicknessDefinitionCommand;

    /// <summary>
    /// Each command is kept for the instance's lifetime and reused by every menu and dispatch call.
    /// </summary>
    public ThicknessDefinitionContextMenuUiService(EditThicknessDefinitionCommand editThicknessDefinitionCommand, DeleteThicknessDefinitionCommand deleteThicknessDefinitionCommand, CalibrateThicknessDefinitionCommand calibrateThicknessDefinitionCommand,
        PasteThicknessDefinitionCommand pasteThicknessDefinitionCommand)
    {
        this.editThicknessDefinitionCommand = editThicknessDefinitionCommand;
        this.deleteThicknessDefinitionCommand = deleteThicknessDefinitionCommand;
        this.calibrateThicknessDefinitionCommand = calibrateThicknessDefinitionCommand;
        this.pasteThicknessDefinitionCommand = pasteThicknessDefinitionCommand;
    }

    /// <summary>
    /// Three groups separate paste, then edit and delete, then calibrate. Dispatch looks only at
    /// the item id, so moving a leaf between groups does not change which command runs. Only the
    /// view model is needed here; no message box is taken.
    /// </summary>
    public MenuBranch InitContextMenu(ThicknessDefinitionEditorBaseViewModel thicknessDefinitionEditorViewModel)
    {
        return new MenuBranch( // Root node
            "ThicknessDefinition", // Root node id
            () => "", // Title getter for root node 
            [ // Menu groups below the root node
                new MenuGroup([
                    new ContextMenuItem<PasteThicknessDefinitionCommand.Parameters>( // Menu item leaf
                        new PasteThicknessDefinitionCommand.Parameters(thicknessDefinitionEditorViewModel),
                        pasteThicknessDefinitionCommand,
                        PasteThicknessDefinitionCommandId
                    ),
                ]),
                new MenuGroup([
                    new ContextMenuItem<EditThicknessDefinitionCommand.Parameters>( // Menu item leaf
                        new EditThicknessDefinitionCommand.Parameters(thicknessDefinitionEditorViewModel),
                        editThicknessDefinitionCommand,
                        EditThicknessDefinitionCommandId
                    ),
                    new ContextMenuItem<DeleteThicknessDefinitionCommand.Parameters>( // Menu item leaf
                        new DeleteThicknessDefinitionCommand.Parameters(thicknessDefinitionEditorViewModel),
                        deleteThicknessDefinitionCommand,
                        DeleteThicknessDefinitionCommandId
                    ),
                ]),
                new MenuGroup([
                    new ContextMenuItem<CalibrateThicknessDefinitionCommand.Parameters>( // Menu item leaf
                        new CalibrateThicknessDefinitionCommand.Parameters(thicknessDefinitionEditorViewModel    ),
                        calibrateThicknessDefinitionCommand,
                        CalibrateThicknessDefinitionCommandId
                    ),
                ])
            ]
        );
    }

    public async Task<Selratia.Domain.Commands.ICommandResultBase> ExecuteContextMenuCommandsAsync(
        string itemId,
        ThicknessDefinitionEditorBaseViewModel thicknessDefinitionEditorViewModel,
        RamphastosMessageBox messageBox,
        CancellationToken cancellationToken = default)
    {
        // Checks follow menu order: paste, edit, delete, calibrate. The first exact,
        // case-sensitive match runs and returns, so each call runs at most one command. A null
        // itemId throws NullReferenceException here.
        if (itemId.Equals(PasteThicknessDefinitionCommandId))
        {
            return await pasteThicknessDefinitionCommand
                .ExecuteAsync(new PasteThicknessDefinitionCommand.Parameters(thicknessDefinitionEditorViewModel), cancellationToken)
                .ConfigureAwait(false);
        }
        
        if (itemId.Equals(EditThicknessDefinitionCommandId))
        {
            return await editThicknessDefinitionCommand
                .ExecuteAsync(new EditThicknessDefinitionCommand.Parameters(thicknessDefinitionEditorViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        if (itemId.Equals(DeleteThicknessDefinitionCommandId))
        {
            return await deleteThicknessDefinitionCommand
                .ExecuteAsync(new DeleteThicknessDefinitionCommand.Parameters(thicknessDefinitionEditorViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        if (itemId.Equals(CalibrateThicknessDefinitionCommandId))
        {
            return await calibrateThicknessDefinitionCommand
                .ExecuteAsync(new CalibrateThicknessDefinitionCommand.Parameters(thicknessDefinitionEditorViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        // Reached when none of the four constants match, for example an id from another menu such
        // as "DeletePriceGroupCommand".
        throw new InvalidOperationException($"Unknown command id '{itemId}'");
    }
}

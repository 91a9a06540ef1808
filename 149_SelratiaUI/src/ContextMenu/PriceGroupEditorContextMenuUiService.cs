/*
 * Builds a one-item context menu for a price group editor and runs the delete command when that
 * item's id comes back. The menu leaf and the dispatch both build
 * DeletePriceGroupCommand.Parameters from the editor view model and share the id constant, so
 * those two places must change together.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Ui.Commands;
using Selratia.Ui.Main.Models;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.ContextMenu;

public class PriceGroupEditorContextMenuUiService
{
    private const string DeletePriceGroupCommandId = "DeletePriceGroupCommand";
    private readonly DeletePriceGroupCommand deletePriceGroupCommand;

    public PriceGroupEditorContextMenuUiService(DeletePriceGroupCommand deletePriceGroupCommand)
    {
        this.deletePriceGroupCommand = deletePriceGroupCommand;
    }

    public MenuBranch InitPriceGroupContextMenu(PriceGroupEditorViewModel priceGroupEditorViewModel, RamphastosMessageBox messageBox)
    {
        return new MenuBranch( // Root node
            "PriceGroupEditor", // Root node id
            () => "", // Title getter for root node 
            [ // Menu groups below the root node
                new MenuGroup([
                    new ContextMenuItem<DeletePriceGroupCommand.Parameters>( // Menu item leaf
                        new DeletePriceGroupCommand.Parameters(priceGroupEditorViewModel),
                        deletePriceGroupCommand,
                        DeletePriceGroupCommandId
                    )
                ])
            ]
        );
    }

    public async Task<Selratia.Domain.Commands.ICommandResultBase> ExecuteContextMenuCommandsAsync(
        string itemId,
        PriceGroupEditorViewModel priceGroupEditorViewModel,
        RamphastosMessageBox messageBox,
        CancellationToken cancellationToken = default)
    {
        // With only one known id, every other value reaches the throw, including an empty or
        // differently cased string. A null itemId throws NullReferenceException instead.
        if (itemId.Equals(DeletePriceGroupCommandId))
        {
            return await deletePriceGroupCommand
                .ExecuteAsync(new DeletePriceGroupCommand.Parameters(priceGroupEditorViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        throw new InvalidOperationException($"Unknown command id '{itemId}'");
    }
}

/*
 * Builds a one-entry menu for deleting a can size from the can prices editor, and runs that entry
 * when its id comes back. Both methods wrap the same kind of view model in
 * DeleteCanSizeCommand.Parameters. The dispatcher builds a new instance rather than reusing the
 * one held by the menu item.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Ui.Commands;
using Selratia.Ui.Main.Models;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.ContextMenu;

public class CanSizeEditorContextMenuUiService
{
    #region DeleteCanSizeCommand

    /// <summary>
    /// Matched ordinally and case-sensitively by ExecuteContextMenuCommandsAsync.
    /// </summary>
    private const string DeleteCanSizeCommandId = "DeleteCanSizeCommand";

    private readonly DeleteCanSizeCommand deleteCanSizeCommand;

    #endregion

    public CanSizeEditorContextMenuUiService(DeleteCanSizeCommand deleteCanSizeCommand)
    {
        this.deleteCanSizeCommand = deleteCanSizeCommand;
    }

    public MenuBranch InitCanSizeContextMenu(CanPricesEditorViewModel canPricesEditorViewModel, RamphastosMessageBox messageBox)
    {
        var contextMenu = new MenuBranch("CanSizeEditor",
            () => "",
            [
                new MenuGroup(new List<MenuNode>
                {
                    new ContextMenuItem<DeleteCanSizeCommand.Parameters>(new DeleteCanSizeCommand.Parameters(canPricesEditorViewModel), deleteCanSizeCommand, DeleteCanSizeCommandId)
                })
            ]);

        return contextMenu;
    }

    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(string itemId, CanPricesEditorViewModel canPricesEditorViewModel, RamphastosMessageBox messageBox, CancellationToken cancellationToken = default)
    {
        if (itemId.Equals(DeleteCanSizeCommandId))
        {
            var result = await deleteCanSizeCommand.ExecuteAsync(new DeleteCanSizeCommand.Parameters(canPricesEditorViewModel), cancellationToken).ConfigureAwait(false);
            return result;
        }

        // Any other id, including one from a different editor's menu, ends here without logging.
        throw new InvalidOperationException($"Unknown command id '{itemId}'");
    }
}

/*
 * Supplies the context menu for the collection shade lookup editor, which holds a single delete
 * entry, and executes that entry by id. InitCollectionShadeLookupContextMenu binds the editor view
 * model into DeleteCollectionShadeLookupCommand.Parameters, which the item uses for its visibility
 * checks. ExecuteContextMenuCommandsAsync wraps the view model it is given in new parameters for
 * the actual run.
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

public class CollectionShadeLookupEditorContextMenuUiService
{
    #region DeleteCollectionShadeLookupCommand

    /// <summary>
    /// Must equal the ItemId that comes back from the menu for the dispatcher to run the delete.
    /// </summary>
    private const string DeleteCollectionShadeLookupCommandId = "DeleteCollectionShadeLookupCommand";

    private readonly DeleteCollectionShadeLookupCommand deleteCollectionShadeLookupCommand;

    #endregion

    public CollectionShadeLookupEditorContextMenuUiService(DeleteCollectionShadeLookupCommand deleteCollectionShadeLookupCommand)
    {
        this.deleteCollectionShadeLookupCommand = deleteCollectionShadeLookupCommand;
    }

    public MenuBranch InitCollectionShadeLookupContextMenu(CollectionShadeLookupEditorViewModel collectionShadeLookupEditorViewModel, RamphastosMessageBox messageBox)
    {
        var contextMenu = new MenuBranch("CollectionShadeLookupEditor",
            () => "",
            [
                new MenuGroup(new List<MenuNode>
                {
                    new ContextMenuItem<DeleteCollectionShadeLookupCommand.Parameters>(new DeleteCollectionShadeLookupCommand.Parameters(collectionShadeLookupEditorViewModel), deleteCollectionShadeLookupCommand, DeleteCollectionShadeLookupCommandId)
                })
            ]);

        return contextMenu;
    }

    /// <summary>
    /// The caller must pass the view model to act on, because the one captured when the menu was
    /// built is not used here.
    /// </summary>
    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(string itemId, CollectionShadeLookupEditorViewModel collectionShadeLookupEditorViewModel, RamphastosMessageBox messageBox, CancellationToken cancellationToken = default)
    {
        if (itemId.Equals(DeleteCollectionShadeLookupCommandId))
        {
            var result = await deleteCollectionShadeLookupCommand.ExecuteAsync(new DeleteCollectionShadeLookupCommand.Parameters(collectionShadeLookupEditorViewModel), cancellationToken).ConfigureAwait(false);
            return result;
        }

        // Any unmatched id ends here, and the exception reaches the caller without logging.
        throw new InvalidOperationException($"Unknown command id '{itemId}'");
    }
}

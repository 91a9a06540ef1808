/*
 * Builds a one-item context menu for a price editor view model and runs the deletion command when
 * that item's id is reported back. The same constant id is given to the menu item and checked in
 * the dispatcher, so the two must stay in step.
 */
namespace Selratia.Ui.ContextMenu;

using Selratia.Domain.Commands;
using Selratia.Ui.Commands;
using Selratia.Ui.Main.Models;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;
using ObriLin.Core.MessageBox;

public class CostsEditorContextMenuUiService
{
    /// <summary>
    /// This is a literal string rather than a nameof, so renaming the command class does not change
    /// the id.
    /// </summary>
    private const string DeleteCanSizeIngredientPriceCommandId = "DeleteCanSizeIngredientPriceCommand";

    private readonly DeleteIngredientPriceCommand deleteIngredientPriceCommand;

    public CostsEditorContextMenuUiService(DeleteIngredientPriceCommand deleteIngredientPriceCommand)
    {
        this.deleteIngredientPriceCommand = deleteIngredientPriceCommand;
    }

    public MenuBranch InitIngredientPriceContextMenu(PricesEditorViewModel costsEditorViewModel, RamphastosMessageBox messageBox)
    {
        return new MenuBranch(
            "CostsEditor",
            () => "",
            [
                new MenuGroup(
                [
                    new ContextMenuItem<DeleteIngredientPriceCommand.Parameters>(
                        new DeleteIngredientPriceCommand.Parameters(costsEditorViewModel),
                        deleteIngredientPriceCommand,
                        DeleteCanSizeIngredientPriceCommandId,
                        false
                    ),
                ]),
            ]
        );
    }

    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(
        string itemId,
        PricesEditorViewModel costsEditorViewModel,
        RamphastosMessageBox messageBox,
        CancellationToken cancellationToken = default
    )
    {
        // Equals is ordinal and case-sensitive, and a null itemId throws NullReferenceException
        // before any command runs.
        if (itemId.Equals(DeleteCanSizeIngredientPriceCommandId))
        {
            // A fresh Parameters is built from the view model passed here, not the one captured
            // when the menu was built.
            return await deleteIngredientPriceCommand
                .ExecuteAsync(new DeleteIngredientPriceCommand.Parameters(costsEditorViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        throw new InvalidOperationException($"Unknown command id '{itemId}'");
    }
}

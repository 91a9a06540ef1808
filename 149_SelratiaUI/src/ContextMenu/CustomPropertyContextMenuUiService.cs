/*
 * Builds two context menus over a custom property editor view model and dispatches a selected item
 * id to the matching command. One menu holds edit, translation, delete and clone items; the other
 * holds enumeration edit and delete items. Each item's id is the nameof of its command class, and
 * the dispatcher compares against the same constants, so the menus and the dispatcher agree
 * without a lookup table. The dispatcher accepts all six ids whichever menu produced them. It
 * builds new Parameters from the view model it receives and returns the command's awaited result,
 * and any other id ends in InvalidOperationException.
 */
namespace Selratia.Ui.ContextMenu;

using Selratia.Domain.Commands;
using Selratia.Ui.Commands;
using Selratia.Ui.CustomPropertyEditor.ViewModels;
using Selratia.Ui.Main.Models;
using ObriLin.Core.MessageBox;

public class CustomPropertyContextMenuUiService
{
    /// <summary>
    /// nameof yields the class's simple name, so these six strings stay distinct as long as the
    /// command classes have distinct names, which keeps the if-chain in
    /// ExecuteContextMenuCommandsAsync unambiguous.
    /// </summary>
    private const string EditCustomPropertyCommandId = nameof(EditCustomPropertyCommand);
    private const string EditCustomPropertyEnumerationCommandId = nameof(EditCustomPropertyEnumerationCommand);
    private const string EditCustomPropertyTranslationCommandId = nameof(EditCustomPropertyTranslationCommand);
    private const string DeleteCustomPropertyCommandId = nameof(DeleteCustomPropertyCommand);
    private const string DeleteCustomPropertyEnumerationCommandId = nameof(DeleteCustomPropertyEnumerationCommand);
    private const string CloneCustomPropertyCommandId = nameof(CloneCustomPropertyCommand);

    /// <summary>
    /// The injected command instances are shared by both menus and the dispatcher, and each call
    /// supplies only new Parameters.
    /// </summary>
    private readonly EditCustomPropertyCommand editCustomPropertyCommand;
    private readonly EditCustomPropertyTranslationCommand editCustomPropertyTranslationCommand;
    private readonly EditCustomPropertyEnumerationCommand editCustomPropertyEnumerationCommand;
    private readonly DeleteCustomPropertyCommand deleteCustomPropertyCommand;
    private readonly DeleteCustomPropertyEnumerationCommand deleteCustomPropertyEnumerationCommand;
    private readonly CloneCustomPropertyCommand cloneCustomPropertyCommand;

    /// <summary>
    /// The parameter order differs from the field order, but the assignments are by name, so the
    /// order matters only to callers of this constructor.
    /// </summary>
    public CustomPropertyContextMenuUiService(
        EditCustomPropertyCommand editCustomPropertyCommand,
        EditCustomPropertyEnumerationCommand editCustomPropertyEnumerationCommand,
        DeleteCustomPropertyCommand deleteCustomPropertyCommand,
        DeleteCustomPropertyEnumerationCommand deleteCustomPropertyEnumerationCommand,
        EditCustomPropertyTranslationCommand editCustomPropertyTranslationCommand,
        CloneCustomPropertyCommand cloneCustomPropertyCommand
    )
    {
        this.editCustomPropertyCommand = editCustomPropertyCommand;
        this.editCustomPropertyEnumerationCommand = editCustomPropertyEnumerationCommand;
        this.deleteCustomPropertyCommand = deleteCustomPropertyCommand;
        this.deleteCustomPropertyEnumerationCommand = deleteCustomPropertyEnumerationCommand;
        this.editCustomPropertyTranslationCommand = editCustomPropertyTranslationCommand;
        this.cloneCustomPropertyCommand = cloneCustomPropertyCommand;
    }

    /// <summary>
    /// Returns a single group of four items in the list order edit, translation, delete, clone, and
    /// each item carries Parameters bound to the given view model at build time.
    /// </summary>
    public MenuBranch InitPropertyTypeContextMenu(
        CustomPropertyEditorBaseViewModel customPropertyEditorViewModel,
        RamphastosMessageBox messageBox
    )
    {
        return new MenuBranch(
            "CustomPropertyType",
            () => "",
            [
                new MenuGroup(
                [
                    new ContextMenuItem<EditCustomPropertyCommand.Parameters>(
                        new EditCustomPropertyCommand.Parameters(customPropertyEditorViewModel),
                        editCustomPropertyCommand,
                        EditCustomPropertyCommandId,
                        false
                    ),
                    new ContextMenuItem<EditCustomPropertyTranslationCommand.Parameters>(
                        new EditCustomPropertyTranslationCommand.Parameters(customPropertyEditorViewModel),
                        editCustomPropertyTranslationCommand,
                        EditCustomPropertyTranslationCommandId,
                        false
                    ),
                    new ContextMenuItem<DeleteCustomPropertyCommand.Parameters>(
                        new DeleteCustomPropertyCommand.Parameters(customPropertyEditorViewModel),
                        deleteCustomPropertyCommand,
                        DeleteCustomPropertyCommandId,
                        false
                    ),
                    new ContextMenuItem<CloneCustomPropertyCommand.Parameters>(
                        new CloneCustomPropertyCommand.Parameters(customPropertyEditorViewModel),
                        cloneCustomPropertyCommand,
                        CloneCustomPropertyCommandId,
                        false
                    ),
                ]),
            ]
        );
    }

    /// <summary>
    /// Has the same shape as the property-type menu but with two enumeration items and its own
    /// branch name.
    /// </summary>
    public MenuBranch InitPropertyEnumerationContextMenu(
        CustomPropertyEditorBaseViewModel customPropertyEditorViewModel,
        RamphastosMessageBox messageBox
    )
    {
        return new MenuBranch(
            "CustomPropertyEnumeration",
            () => "",
            [
                new MenuGroup(
                [
                    new ContextMenuItem<EditCustomPropertyEnumerationCommand.Parameters>(
                        new EditCustomPropertyEnumerationCommand.Parameters(customPropertyEditorViewModel),
                        editCustomPropertyEnumerationCommand,
                        EditCustomPropertyEnumerationCommandId,
                        false
                    ),
                    new ContextMenuItem<DeleteCustomPropertyEnumerationCommand.Parameters>(
                        new DeleteCustomPropertyEnumerationCommand.Parameters(customPropertyEditorViewModel),
                        deleteCustomPropertyEnumerationCommand,
                        DeleteCustomPropertyEnumerationCommandId,
                        false
                    ),
                ]),
            ]
        );
    }

    /// <summary>
    /// Tests the id against each constant in turn and returns the first matching command's awaited
    /// result. For example, "CloneCustomPropertyCommand" fails the first five tests and runs the
    /// clone command. A menu item added without a matching branch here makes its selection throw.
    /// </summary>
    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(
        string itemId,
        CustomPropertyEditorBaseViewModel customPropertyEditorViewModel,
        RamphastosMessageBox messageBox,
        CancellationToken cancellationToken = default
    )
    {
        // Equals is ordinal and case-sensitive, so ids must match the nameof strings exactly, and
        // a null itemId throws NullReferenceException.
        if (itemId.Equals(EditCustomPropertyCommandId))
        {
            // ConfigureAwait(false) lets the continuation run off the caller's synchronization
            // context, and only the return follows the await.
            return await editCustomPropertyCommand
                .ExecuteAsync(new EditCustomPropertyCommand.Parameters(customPropertyEditorViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        // Translation is tested before enumeration, but because the ids are distinct, the order of
        // these tests does not change which command runs.
        if (itemId.Equals(EditCustomPropertyTranslationCommandId))
        {
            return await editCustomPropertyTranslationCommand
                .ExecuteAsync(
                    new EditCustomPropertyTranslationCommand.Parameters(customPropertyEditorViewModel),
                    cancellationToken
                )
                .ConfigureAwait(false);
        }

        if (itemId.Equals(EditCustomPropertyEnumerationCommandId))
        {
            return await editCustomPropertyEnumerationCommand
                .ExecuteAsync(
                    new EditCustomPropertyEnumerationCommand.Parameters(customPropertyEditorViewModel),
                    cancellationToken
                )
                .ConfigureAwait(false);
        }

        if (itemId.Equals(DeleteCustomPropertyCommandId))
        {
            return await deleteCustomPropertyCommand
                .ExecuteAsync(new DeleteCustomPropertyCommand.Parameters(customPropertyEditorViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        if (itemId.Equals(DeleteCustomPropertyEnumerationCommandId))
        {
            return await deleteCustomPropertyEnumerationCommand
                .ExecuteAsync(
                    new DeleteCustomPropertyEnumerationCommand.Parameters(customPropertyEditorViewModel),
                    cancellationToken
                )
                .ConfigureAwait(false);
        }

        if (itemId.Equals(CloneCustomPropertyCommandId))
        {
            return await cloneCustomPropertyCommand
                .ExecuteAsync(new CloneCustomPropertyCommand.Parameters(customPropertyEditorViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        // This is reached only when no constant matched, and the message includes the rejected id.
        throw new InvalidOperationException($"Unknown command id '{itemId}'");
    }
}

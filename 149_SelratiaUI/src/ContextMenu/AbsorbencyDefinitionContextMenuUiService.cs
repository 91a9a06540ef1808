/*
 * Builds the context menu for an absorbency definition editor and runs the menu item that a user
 * picks. InitContextMenu wraps the edit and delete commands into menu items, each tagged with a
 * fixed id. ExecuteContextMenuCommandsAsync later receives one of those ids and runs the matching
 * command on the editor view model. The ids are the only link between the two methods, so they
 * must stay in step.
 */
using Selratia.Domain.Commands;
using Selratia.Framework.Architecture;
using Selratia.Ui.Commands;
using Selratia.Ui.AbsorbencyDefinitionEditor.ViewModels;
using Selratia.Ui.Main.Models;

namespace Selratia.Ui.ContextMenu;

public class AbsorbencyDefinitionContextMenuUiService
{
    /// <summary>
    /// Each id is the command's class name. The same constant tags the menu item and selects the
    /// case in ExecuteContextMenuCommandsAsync, so renaming a command class changes both together.
    /// </summary>
    private const string EditAbsorbencyDefinitionCommandId = nameof(EditAbsorbencyDefinitionCommand);
    private const string DeleteAbsorbencyDefinitionCommandId = nameof(DeleteAbsorbencyDefinitionCommand);

    private readonly EditAbsorbencyDefinitionCommand editAbsorbencyDefinitionCommand;
    private readonly DeleteAbsorbencyDefinitionCommand deleteAbsorbencyDefinitionCommand;
 
    public AbsorbencyDefinitionContextMenuUiService(EditAbsorbencyDefinitionCommand editAbsorbencyDefinitionCommand,
        DeleteAbsorbencyDefinitionCommand deleteAbsorbencyDefinitionCommand)
    {
        this.editAbsorbencyDefinitionCommand = editAbsorbencyDefinitionCommand;
        this.deleteAbsorbencyDefinitionCommand = deleteAbsorbencyDefinitionCommand;
    }

    /// <summary>
    /// Returns a branch with id "AbsorbencyDefinition" and an empty caption. It holds one group
    /// with Edit then Delete, and each item carries parameters bound to the passed view model.
    /// </summary>
    public MenuBranch InitContextMenu(AbsorbencyDefinitionEditorMainViewModel absorbencyDefinitionEditorMainViewModel)
    {
        string menuBranchId = "AbsorbencyDefinition";
        return new MenuBranch(menuBranchId, () => "", new List<MenuGroup>
        {
            new MenuGroup(new List<MenuNode>
            {
                new ContextMenuItem<EditAbsorbencyDefinitionCommand.Parameters>(
                    new EditAbsorbencyDefinitionCommand.Parameters(absorbencyDefinitionEditorMainViewModel),
                    editAbsorbencyDefinitionCommand, EditAbsorbencyDefinitionCommandId),
                new ContextMenuItem<DeleteAbsorbencyDefinitionCommand.Parameters>(
                    new DeleteAbsorbencyDefinitionCommand.Parameters(absorbencyDefinitionEditorMainViewModel),
                    deleteAbsorbencyDefinitionCommand, DeleteAbsorbencyDefinitionCommandId)
            })
        });
    }

    /// <summary>
    /// Both known ids run the view model's own command and report success once it finishes. Any
    /// other id, such as one from another menu, throws.
    /// </summary>
    public async Task<ICommandResultBase> ExecuteContextMenuCommandsAsync(string itemId,
        AbsorbencyDefinitionEditorMainViewModel absorbencyDefinitionEditorViewModel,
        CancellationToken cancellationToken = default)
    {
        Check.ArgumentNullCheck(itemId, nameof(itemId), nameof(ExecuteContextMenuCommandsAsync));
        Check.ArgumentNullCheck(absorbencyDefinitionEditorViewModel, nameof(absorbencyDefinitionEditorViewModel),
            nameof(ExecuteContextMenuCommandsAsync));

        switch (itemId)
        {
            case EditAbsorbencyDefinitionCommandId:
                await absorbencyDefinitionEditorViewModel.EditCommand.Execute()
                                        .ConfigureAwait(false);
                return CommandResult.CreateSuccessCommandResult();

            case DeleteAbsorbencyDefinitionCommandId:
                await absorbencyDefinitionEditorViewModel.DeleteCommand.Execute()
                                        .ConfigureAwait(false);
                return CommandResult.CreateSuccessCommandResult();

            default:
                throw new InvalidOperationException($"Unknown command id '{itemId}'");
        }
    }
}

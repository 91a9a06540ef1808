/*
 * Builds a rename-and-delete context menu for a user group grid and runs the item the user picks.
 * The two injected commands are shared by every menu this instance builds.
 * InitGenericUserGroupGridContextMenu pairs each command with parameters for the given view model
 * and a string id. ExecuteContextMenuCommandsAsync maps that same id back to its command and
 * builds fresh parameters from the view model it receives. The id constants are the only link
 * between the two methods, so both must change together.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Ui.Commands;
using Selratia.Ui.Main.Models;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.ContextMenu;

/// <summary>
/// One TEntity closes both command types, so each instance of this service serves a single entity
/// type.
/// </summary>
public class GenericUserGroupContextMenuUiService<TEntity> where TEntity : Selratia.Domain.Abstractions.Tracking.ModelBase, Selratia.Domain.Interfaces.Domain.INameable
{
    private const string DeleteGenericUserGroupCommandId = "DeleteGenericUserGroupCommand";
    private readonly DeleteGenericUserGroupCommand<TEntity> deleteGenericUserGroupCommand;
    private const string RenameGenericUserGroupCommandId = "RenameGenericUserGroupCommand";
    private readonly RenameGenericUserGroupCommand<TEntity> renameGenericUserGroupCommand;

    public GenericUserGroupContextMenuUiService(DeleteGenericUserGroupCommand<TEntity> deleteGenericUserGroupCommand, RenameGenericUserGroupCommand<TEntity> renameGenericUserGroupCommand)
    {
        this.deleteGenericUserGroupCommand = deleteGenericUserGroupCommand;
        this.renameGenericUserGroupCommand = renameGenericUserGroupCommand;
    }

    public MenuBranch InitGenericUserGroupGridContextMenu(BaseEditUserGroupViewModel<TEntity> baseEditUserGroupViewModel, RamphastosMessageBox messageBox)
    {
        // The one menu group lists rename before delete. Each leaf carries parameters built now
        // from the view model, plus the id that ExecuteContextMenuCommandsAsync matches later.
        return new MenuBranch( // Root node
            "GenericUserGroup", // Root node id
            () => "", // Title getter for root node 
            [ // Menu groups below the root node
                new MenuGroup([
                    new ContextMenuItem<RenameGenericUserGroupCommand<TEntity>.Parameters>( // Menu item leaf
                        new RenameGenericUserGroupCommand<TEntity>.Parameters(baseEditUserGroupViewModel),
                        renameGenericUserGroupCommand,
                        RenameGenericUserGroupCommandId
                    ),
                    new ContextMenuItem<DeleteGenericUserGroupCommand<TEntity>.Parameters>( // Menu item leaf
                        new DeleteGenericUserGroupCommand<TEntity>.Parameters(baseEditUserGroupViewModel),
                        deleteGenericUserGroupCommand,
                        DeleteGenericUserGroupCommandId
                    ),
                ]),
            ]
        );
    }

    public async Task<Selratia.Domain.Commands.ICommandResultBase> ExecuteContextMenuCommandsAsync(
        string itemId,
        BaseEditUserGroupViewModel<TEntity> baseEditUserGroupViewModel,
        RamphastosMessageBox messageBox,
        CancellationToken cancellationToken = default)
    {
        // The id is compared with string.Equals, which is ordinal and case-sensitive. A null
        // itemId throws NullReferenceException here, before any command runs. The target-typed new
        // builds the command's own Parameters type.
        if (itemId.Equals(DeleteGenericUserGroupCommandId))
        {
            return await deleteGenericUserGroupCommand
                .ExecuteAsync(new(baseEditUserGroupViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        if (itemId.Equals(RenameGenericUserGroupCommandId))
        {
            return await renameGenericUserGroupCommand
                .ExecuteAsync(new(baseEditUserGroupViewModel), cancellationToken)
                .ConfigureAwait(false);
        }

        // Any id other than the two constants ends here, including a lower-cased
        // "renamegenericusergroupcommand".
        throw new InvalidOperationException($"Unknown command id '{itemId}'");
    }
}

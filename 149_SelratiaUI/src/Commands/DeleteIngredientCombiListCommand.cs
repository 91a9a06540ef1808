/*
 * A context-menu command for deleting ingredient combination lists. It is enabled when the
 * editor's grid has at least one selected id, and it hands the rest to the editor view model's
 * ConfirmDelete. It returns success synchronously, with a completed task.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.EditIngredientCombiList.ViewModels;
using Selratia.Ui.Interfaces;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.Commands;

public class DeleteIngredientCombiListCommand : BaseCommandAsyncWithBaseResult<DeleteIngredientCombiListCommand.Parameters>, IContextMenuCommand<DeleteIngredientCombiListCommand.Parameters>
{
    public DeleteIngredientCombiListCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
    }

    public bool CanExecute(Parameters contextMenuParameters)
    {
        // The null-conditional makes a null selection list compare as false, so both null and zero
        // selected ids disable the command.
        return contextMenuParameters.IngredientCombiListViewModel.IngredientCombiListGridViewModel.AllSelectedElementOids?.Count > 0;
    }

    protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        // Called synchronously. Any confirmation and the actual removal happen inside the view
        // model.
        parameters.IngredientCombiListViewModel.ConfirmDelete();
        return Task.FromResult<ICommandResultBase>(CommandResult.CreateSuccessCommandResult());
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteIngredientCombiListColibriCommand;

    /// <summary>
    /// Bundles the editor view model with a message box supplied by the caller when the menu entry
    /// is built.
    /// </summary>
    public class Parameters : ContextMenuParameters
    {
        public IngredientCombiListEditorViewModel IngredientCombiListViewModel { get; }
        public RamphastosMessageBox MessageBox { get; }

        public Parameters(IngredientCombiListEditorViewModel ingredientCombiListViewModel, RamphastosMessageBox messageBox)
        {
            IngredientCombiListViewModel = ingredientCombiListViewModel;
            MessageBox = messageBox;
        }
    }
}

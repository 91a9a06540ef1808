/*
 * Context-menu command that runs the edit action of an ingredient combination list editor view
 * model. CanExecute enables it only when the view model's current list id is not Guid.Empty.
 * OnExecuteAsync sets the view model's Loading flag, awaits its asynchronous edit, and clears the
 * flag in a finally block.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.EditIngredientCombiList.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class EditIngredientCombiListCommand : BaseCommandAsyncWithBaseResult<EditIngredientCombiListCommand.Parameters>, IContextMenuCommand<EditIngredientCombiListCommand.Parameters>
    {
        public EditIngredientCombiListCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditIngredientCombiListColibriCommand;
        
        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
        {
            // The finally block resets Loading whether EditAsync completes, throws or is
            // cancelled, so the view model is not left marked as loading.
            try
            {
                parameters.IngredientCombiListViewModel.Loading = true;
                // Because of ConfigureAwait(false), the finally block may set Loading on a
                // different thread from the caller's.
                await parameters.IngredientCombiListViewModel.EditAsync().ConfigureAwait(false);

                return CommandResult.CreateSuccessCommandResult();
            }
            finally
            {
                parameters.IngredientCombiListViewModel.Loading = false;
            }
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // Only Guid.Empty disables the command; every other id enables it.
            return contextMenuParameters.IngredientCombiListViewModel.CurrentIngredientCombiListOid != Guid.Empty;
        }
        
        public class Parameters : ContextMenuParameters
        {
            public Parameters(IngredientCombiListEditorViewModel ingredientCombiListViewModel)
            {
                IngredientCombiListViewModel = ingredientCombiListViewModel;
            }

            public IngredientCombiListEditorViewModel IngredientCombiListViewModel { get; }
        }
    }
}

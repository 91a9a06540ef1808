/*
 * Context-menu command that clones the ingredient combination list currently open in an
 * IngredientCombiListEditorViewModel. The view model's Loading flag is raised for the duration of
 * the clone. CanExecute enables the entry only when a list is selected.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.EditIngredientCombiList.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class CloneIngredientCombiListCommand : BaseCommandAsyncWithBaseResult<CloneIngredientCombiListCommand.Parameters>, IContextMenuCommand<CloneIngredientCombiListCommand.Parameters>
    {
        public CloneIngredientCombiListCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
        {
            try
            {
                // Loading is raised before the clone starts and cleared in the finally block, so
                // it is reset even if CloneAsync throws.
                parameters.IngredientCombiListViewModel.Loading = true;
                await parameters.IngredientCombiListViewModel.CloneAsync().ConfigureAwait(false);
                return CommandResult.CreateSuccessCommandResult();
            }
            finally
            {
                // Because of ConfigureAwait(false), this reset can run off the thread that set
                // Loading.
                parameters.IngredientCombiListViewModel.Loading = false;
            }
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // An empty oid means no list is selected, so cloning is not offered.
            return contextMenuParameters.IngredientCombiListViewModel.CurrentIngredientCombiListOid != Guid.Empty;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.CloneIngredientCombiListColibriCommand;
        
        public class Parameters : ContextMenuParameters
        {
            public IngredientCombiListEditorViewModel IngredientCombiListViewModel { get; }

            public Parameters(IngredientCombiListEditorViewModel ingredientCombiListViewModel)
            {
                IngredientCombiListViewModel = ingredientCombiListViewModel;
            }
        }
    }
}

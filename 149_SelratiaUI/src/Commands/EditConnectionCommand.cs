/*
 * Context-menu command that edits the connection selected in a connections-management view model.
 * CanExecute allows it only when that view model reports a selected connection. Execution
 * delegates to the view model's EditConnection and returns success with an empty message.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login.ViewModels;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditConnectionCommand : BaseCommandAsyncWithBaseResult<EditConnectionCommand.Parameters>,
        IContextMenuCommand<EditConnectionCommand.Parameters>
    {
        public EditConnectionCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger,
            objectFactory)
        {
        }

        /// <summary>
        /// Dereferences ManageConnectionsViewModel without a null check, so Parameters must be
        /// built with a non-null view model.
        /// </summary>
        public bool CanExecute(Parameters contextMenuParameters)
        {
            return contextMenuParameters.ManageConnectionsViewModel.GetSelectedConnection() != null;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
        {
            // If the token is already cancelled, awaiting this throws TaskCanceledException before
            // EditConnection runs. Otherwise the delay is already complete, so the method
            // continues synchronously on the calling thread.
            await Task.Delay(0,cancellationToken).ConfigureAwait(false);
            parameters.ManageConnectionsViewModel.EditConnection();
            return new CommandResult(true, "");
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditConnectionColibriCommand;

        /// <summary>
        /// Nested parameter type shared by CanExecute and OnExecuteAsync; it wraps one view model.
        /// </summary>
        public class Parameters : ContextMenuParameters
        {
            public ManageConnectionsViewModel ManageConnectionsViewModel { get; }

            public Parameters(ManageConnectionsViewModel manageConnectionsViewModel)
            {
                ManageConnectionsViewModel = manageConnectionsViewModel;
            }
        }
    }
}

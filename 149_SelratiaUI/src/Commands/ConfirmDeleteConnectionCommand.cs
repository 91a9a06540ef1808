/*
 * Context-menu command that asks for confirmation before a stored connection is deleted.
 * CanExecute enables it only when the ManageConnectionsViewModel has a selected connection.
 * Execution shows a Yes/No message box naming that connection and passes the view model's
 * DeleteConnectionCallback to it. Any deletion is left to that callback, and the command itself
 * always reports success.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login.ViewModels;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.Commands
{
    public class ConfirmDeleteConnectionCommand : BaseCommandAsyncWithBaseResult<ConfirmDeleteConnectionCommand.Parameters>, IContextMenuCommand<ConfirmDeleteConnectionCommand.Parameters>
    {
        public ConfirmDeleteConnectionCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // The selection is read from the view model each time the menu is evaluated.
            return contextMenuParameters.ManageConnectionsViewModel.GetSelectedConnection() != null;
        }

        protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters,
            CancellationToken cancellationToken)
        {
            // The connection name is inserted into the localized question, and "?" is used if the
            // selection vanished; the user's answer goes to DeleteConnectionCallback.
            parameters.MessageBox.Show(string.Format(LiteralsResx.DoYouReallyWantDeleteItem0, parameters.ManageConnectionsViewModel.GetSelectedConnection()?.GetDisplayName() ?? "?"), LiteralsResx.DELETE, MessageBoxButtons.YesNo, parameters.ManageConnectionsViewModel.DeleteConnectionCallback);
            
            
            // Success is returned right after the message box is shown, whatever the user answers.
            return Task.FromResult((ICommandResultBase)CommandResult.CreateSuccessCommandResult());
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.ConfirmDeleteConnectionColibriCommand;
        
        public class Parameters : ContextMenuParameters
        {
            public ManageConnectionsViewModel ManageConnectionsViewModel { get; }
            public RamphastosMessageBox MessageBox { get; }

            public Parameters(ManageConnectionsViewModel manageConnectionsViewModel, RamphastosMessageBox messageBox)
            {
                this.ManageConnectionsViewModel = manageConnectionsViewModel;
                this.MessageBox = messageBox;
            }
        }
    }
}

/*
 * Context-menu command that passes editing of the current file container settings to the view
 * model in its parameters. CanExecute turns the menu item on only when that view model's current
 * settings id is neither null nor Guid.Empty. OnExecuteAsync then calls the view model's edit
 * method and reports success.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.CustomPropertyEditor.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class EditFileContainerSettingsCommand : BaseCommandAsyncWithBaseResult<EditFileContainerSettingsCommand.Parameters>, IContextMenuCommand<EditFileContainerSettingsCommand.Parameters>
    {
        public EditFileContainerSettingsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditFileContainerSettingsColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
        {
            // The edit call is synchronous, so the success result is created only after it
            // returns. If the call throws, the exception leaves OnExecuteAsync and no result is
            // built.
            parameters.FileContainerSettingsViewModel.EditFileContainerSettingsCommand();

            return CommandResult.CreateSuccessCommandResult();
        }

        public bool CanExecute(Parameters contextMenuParameters)
        {
            // The null test and the Guid.Empty test must both pass for the command to be offered.
            // Any other id enables it.
            return contextMenuParameters.FileContainerSettingsViewModel.CurrentFileContainerSettingsOid != null && contextMenuParameters.FileContainerSettingsViewModel.CurrentFileContainerSettingsOid != Guid.Empty;
        }

        /// <summary>
        /// Holds the one view model that both CanExecute and OnExecuteAsync read. The same instance
        /// therefore decides whether the command is available and then performs the edit.
        /// </summary>
        public class Parameters : ContextMenuParameters
        {
            public Parameters(FileContainerSettingsViewModel fileContainerSettingsViewModel)
            {
                FileContainerSettingsViewModel = fileContainerSettingsViewModel;
            }

            public FileContainerSettingsViewModel FileContainerSettingsViewModel { get; }
        }
    }

}

/*
 * A context-menu command that asks a file container settings view model to delete its current
 * settings. CanExecute enables the command only when the view model has a current settings id.
 * OnExecuteAsync calls the view model synchronously and returns an already completed success
 * result.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.CustomPropertyEditor.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class DeleteFileContainerSettingsCommand : BaseCommandAsyncWithBaseResult<DeleteFileContainerSettingsCommand.Parameters>, IContextMenuCommand<DeleteFileContainerSettingsCommand.Parameters>
{
	public DeleteFileContainerSettingsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
    }

	protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
	    // The view model call is not awaited, so the deletion runs to the end of this call and the
	    // returned task is already complete.
	    parameters.FileContainerSettingsViewModel.DeleteFileContainerSettingsCommand();
        return Task.FromResult<ICommandResultBase>(CommandResult.CreateSuccessCommandResult());
	}

    public bool CanExecute(Parameters contextMenuParameters)
    {
	    // A null id disables the command here; a non-null Guid.Empty is rejected by the check
	    // below, so only a real id enables it.
	    if (!contextMenuParameters.FileContainerSettingsViewModel.CurrentFileContainerSettingsOid.HasValue)
	    {
		    return false;
	    }

	    return contextMenuParameters.FileContainerSettingsViewModel.CurrentFileContainerSettingsOid != Guid.Empty;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteFileContainerSettingsColibriCommand;

    /// <summary>
    /// Holds the view model that both CanExecute and OnExecuteAsync read.
    /// </summary>
    public class Parameters : ContextMenuParameters
    {
        public FileContainerSettingsViewModel FileContainerSettingsViewModel { get; }


        public Parameters(FileContainerSettingsViewModel fileContainerSettingsViewModel)
        {
            FileContainerSettingsViewModel = fileContainerSettingsViewModel;
        }
    }
}

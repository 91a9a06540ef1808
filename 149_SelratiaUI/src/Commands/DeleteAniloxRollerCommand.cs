/*
 * Context-menu command that deletes anilox rollers through the editor view model it is given.
 * CanExecute allows it only while at least one roller is selected. Execution hands the work to the
 * view model's ConfirmDeleteOfAniloxRoller and then reports success. Parameters carries the view
 * model the menu was opened on, so one command instance serves any editor passed in.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.AniloxRollerEditor.ViewModels;
using Selratia.Ui.Interfaces;
using System.Linq;

namespace Selratia.Ui.Commands;

public class DeleteAniloxRollerCommand: BaseCommandAsyncWithBaseResult<DeleteAniloxRollerCommand.Parameters>, IContextMenuCommand<DeleteAniloxRollerCommand.Parameters>
{
	public DeleteAniloxRollerCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
	{
	}
    
    /// <summary>
    /// Runs synchronously and wraps a success result in an already completed task; success is
    /// reported whatever the confirm step does, unless it throws.
    /// </summary>
    protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
	    parameters.AniloxRollerEditorBaseViewModel.ConfirmDeleteOfAniloxRoller();

	    return Task.FromResult((ICommandResultBase) CommandResult.CreateSuccessCommandResult());
    }
    
    public bool CanExecute(Parameters contextMenuParameters)
	{
		// Any() over the selected oids, so an empty selection yields false.
		return contextMenuParameters.AniloxRollerEditorBaseViewModel.AllSelectedAniloxRollerOids.Any();
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteAniloxRollerColibriCommand;
    
    public class Parameters: ContextMenuParameters
	{
		public AniloxRollerEditorBaseViewModel AniloxRollerEditorBaseViewModel { get; }
		
		public Parameters(AniloxRollerEditorBaseViewModel aniloxRollerEditorBaseViewModel)
		{
			AniloxRollerEditorBaseViewModel = aniloxRollerEditorBaseViewModel;
		}
	}
}

/*
 * Context-menu command that removes a can size through the CanPricesEditorViewModel it is given.
 * CanExecute reads only the prices grid's first selected oid. A grid with no selection gives
 * Guid.Empty, which disables the entry. Execution calls RemoveCanSize and reports success.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class DeleteCanSizeCommand: BaseCommandAsyncWithBaseResult<DeleteCanSizeCommand.Parameters>, IContextMenuCommand<DeleteCanSizeCommand.Parameters>
{
	public DeleteCanSizeCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
	{
	}
    
    /// <summary>
    /// Calls RemoveCanSize synchronously and returns an already completed task holding a success
    /// result, provided the call does not throw.
    /// </summary>
    protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
	    parameters.CanPricesEditorViewModel.RemoveCanSize();

	    return Task.FromResult((ICommandResultBase) CommandResult.CreateSuccessCommandResult());
    }
    
    public bool CanExecute(Parameters contextMenuParameters)
	{
		// Only the first selected element is checked; Guid.Empty stands for nothing selected in
		// the grid.
		return contextMenuParameters.CanPricesEditorViewModel.AllCanPricesGridViewModel.FirstSelectedElementOid != Guid.Empty;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteCanSizeColibriCommand;
    
    public class Parameters: ContextMenuParameters
	{
		public CanPricesEditorViewModel CanPricesEditorViewModel { get; }
		
		public Parameters(CanPricesEditorViewModel canPricesEditorViewModel)
		{
			CanPricesEditorViewModel = canPricesEditorViewModel;
		}
	}
}

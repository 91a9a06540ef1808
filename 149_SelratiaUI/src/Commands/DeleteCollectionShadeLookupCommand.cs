/*
 * Context-menu command that removes a collection shade lookup through the
 * CollectionShadeLookupEditorViewModel it is given. CanExecute is true only when that editor's
 * lookups grid reports a first selected oid other than Guid.Empty. Execution calls
 * RemoveCollectionShadeLookup and then returns a success result.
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

public class DeleteCollectionShadeLookupCommand: BaseCommandAsyncWithBaseResult<DeleteCollectionShadeLookupCommand.Parameters>, IContextMenuCommand<DeleteCollectionShadeLookupCommand.Parameters>
{
	public DeleteCollectionShadeLookupCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
	{
	}
    
    /// <summary>
    /// Synchronous work wrapped in Task.FromResult; success is returned whenever
    /// RemoveCollectionShadeLookup completes without throwing.
    /// </summary>
    protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
	    parameters.CollectionShadeLookupEditorViewModel.RemoveCollectionShadeLookup();

	    return Task.FromResult((ICommandResultBase) CommandResult.CreateSuccessCommandResult());
    }
    


    public bool CanExecute(Parameters contextMenuParameters)
	{
		// A grid with no selection reports Guid.Empty here, so the menu entry stays unavailable
		// until a row is selected.
		return contextMenuParameters.CollectionShadeLookupEditorViewModel.AllCollectionShadeLookupsGridViewModel.FirstSelectedElementOid != Guid.Empty;
	}

	public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteCollectionShadeLookupColibriCommand;
    
    public class Parameters: ContextMenuParameters
	{
		public CollectionShadeLookupEditorViewModel CollectionShadeLookupEditorViewModel { get; }
		
		public Parameters(CollectionShadeLookupEditorViewModel collectionShadeLookupEditorViewModel)
		{
			CollectionShadeLookupEditorViewModel = collectionShadeLookupEditorViewModel;
		}
	}
}

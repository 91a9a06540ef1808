/*
 * A context-menu command that removes a price group through the price group editor view model. It
 * is enabled while the editor's price-group grid has a first selected id other than Guid.Empty,
 * and it reports success synchronously after the view model call returns.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;

namespace Selratia.Ui.Commands;

public class DeletePriceGroupCommand : BaseCommandAsyncWithBaseResult<DeletePriceGroupCommand.Parameters>,IContextMenuCommand<DeletePriceGroupCommand.Parameters>
{
    public DeletePriceGroupCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
    }

    protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        // This is a synchronous call, so any exception from RemovePriceGroup surfaces before a
        // result is created.
        parameters.PriceGroupEditorViewModel.RemovePriceGroup();
        return Task.FromResult<ICommandResultBase>(CommandResult.CreateSuccessCommandResult());
    }

    public bool CanExecute(Parameters contextMenuParameters)
    {
        // Only the grid's first selected element decides availability. Other selected rows are not
        // checked here.
        return contextMenuParameters.PriceGroupEditorViewModel.AllPriceGroupsGridViewModel.FirstSelectedElementOid != Guid.Empty;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeletePriceGroupColibriCommand;

    public class Parameters : ContextMenuParameters
    {
        /// <summary>
        /// Supplies the grid selection for CanExecute and the removal method for OnExecuteAsync.
        /// </summary>
        public PriceGroupEditorViewModel PriceGroupEditorViewModel { get; }
        public Parameters(PriceGroupEditorViewModel priceGroupEditorViewModel)
        {
            PriceGroupEditorViewModel = priceGroupEditorViewModel;
        }
    }
}

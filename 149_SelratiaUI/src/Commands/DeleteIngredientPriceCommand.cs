/*
 * A context-menu command that removes the current ingredient's price from a prices editor view
 * model. It is enabled only while the editor has a current ingredient id that is not Guid.Empty,
 * and it finishes synchronously with a completed success result.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;

namespace Selratia.Ui.Commands;

public class DeleteIngredientPriceCommand : BaseCommandAsyncWithBaseResult<DeleteIngredientPriceCommand.Parameters>, IContextMenuCommand<DeleteIngredientPriceCommand.Parameters>
{
    public DeleteIngredientPriceCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
    }

    protected override Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        // The removal runs synchronously inside the view model, so the result below is created
        // after it has returned.
        parameters.CostsEditorViewModel.RemoveIngredientPrice();
        return Task.FromResult<ICommandResultBase>(CommandResult.CreateSuccessCommandResult());
    }

    public bool CanExecute(Parameters contextMenuParameters)
    {
        // A Guid.Empty current id means no ingredient is selected, so the command is disabled.
        return contextMenuParameters.CostsEditorViewModel.CurrentIngredientOid != Guid.Empty;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.DeleteIngredientPriceColibriCommand;

    public class Parameters : ContextMenuParameters
    {
        /// <summary>
        /// The same view model is used to check availability and to perform the removal.
        /// </summary>
        public PricesEditorViewModel CostsEditorViewModel { get; }
        public Parameters(PricesEditorViewModel costsEditorViewModel)
        {
            CostsEditorViewModel = costsEditorViewModel;
        }
    }
}

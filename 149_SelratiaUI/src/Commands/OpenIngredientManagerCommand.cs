/*
 * Shows the ingredient manager by having the object factory create its view model and setting it
 * as the current view model on the parameter object. No loading delay or main controller is
 * involved, and success is returned once the view model is set.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using Selratia.Ui.WebMatching.ViewModels;

namespace Selratia.Ui.Commands;

public class OpenIngredientManagerCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly IObjectFactory objectFactory;

    public OpenIngredientManagerCommand(
        IColibriLoggerSingleton logger,
        IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Maps this command to its ColibriCommandType value.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenIngredientManagerCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        IngredientManagerViewModel viewModel = objectFactory.Create<IngredientManagerViewModel>();
        // ConfigureAwait(false) means the return below may run off the captured context; the token
        // is passed through to the view-model switch.
        await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);

        return CommandResult.CreateSuccessCommandResult();
    }
}

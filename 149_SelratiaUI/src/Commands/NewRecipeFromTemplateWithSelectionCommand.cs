/*
 * Navigates to a new recipe calculation without a preselected template. After the host's
 * artificial loading delay with the argument 500, it calls the parameterless
 * ToNewRecipeCalculation and returns success with an empty message.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewRecipeFromTemplateWithSelectionCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, INewRecipeFromTemplateWithSelectionCommand
{
    private readonly IMainControllerPoco mainController;

    public NewRecipeFromTemplateWithSelectionCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    /// <summary>
    /// This is the same command type that NewRecipeFromTemplateCommand reports. The two commands
    /// differ in their parameters and in which ToNewRecipeCalculation overload they call.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewRecipeFromTemplateColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        mainController.ToNewRecipeCalculation();

        return new CommandResult(true, string.Empty);
    }
}

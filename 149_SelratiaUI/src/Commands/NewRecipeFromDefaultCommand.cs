/*
 * Navigates to a new recipe calculation from the default template. After the artificial loading
 * delay with the argument 500, the main controller's ToNewRecipeCalculationFromDefault is called
 * with no arguments, and success with an empty message is returned.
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

public class NewRecipeFromDefaultCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, INewRecipeFromDefaultCommand
{
    private readonly IMainControllerPoco mainController;
    
    public NewRecipeFromDefaultCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewRecipeFromDefaultTemplateColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) keeps the controller call on the context the command started on.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        mainController.ToNewRecipeCalculationFromDefault();

        return new CommandResult(true, string.Empty);
    }
}

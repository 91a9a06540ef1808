/*
 * Runs as an asynchronous command over the modal-stack and main view model. It awaits the view
 * model's loading-animation delay and then asks the injected main controller to switch screens.
 * The controller is stored once at construction and reused by every execution.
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

/// <summary>
/// Main-menu command that opens the Lanletix external recipe configuration screen through the main
/// controller. It always reports success once navigation has been requested.
/// </summary>
public class OpenExternalRecipeConfigurationLanletixCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenExternalRecipeConfigurationLanletixCommand
{
    private readonly IMainControllerPoco mainController;

    public OpenExternalRecipeConfigurationLanletixCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    /// <summary>
    /// Ties this class to its own entry in ColibriCommandType.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenExternalRecipeConfigurationLanletixColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) resumes on the captured synchronization context, so the controller
        // call below runs there and not on a thread-pool thread.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
        this.mainController.ToExternalRecipeConfigurationLanletix();
        return new CommandResult(true, string.Empty);
    }
}

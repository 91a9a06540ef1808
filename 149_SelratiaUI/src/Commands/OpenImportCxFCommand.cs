/*
 * Sends the user to the CxF import screen: the view model's loading-animation delay is awaited
 * first, then the injected main controller navigates and success is returned.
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

public class OpenImportCxFCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenImportCxFCommand
{
    private readonly IMainControllerPoco mainController;

    public OpenImportCxFCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    /// <summary>
    /// Gives the ColibriCommandType value for this command.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenImportCxFColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // Once this delay completes, the context captured before it is restored for the controller
        // call.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
        this.mainController.ToImportCxF();
        return CommandResult.CreateSuccessCommandResult();
    }
}

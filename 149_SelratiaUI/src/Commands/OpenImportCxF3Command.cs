/*
 * After awaiting the view model's loading-animation delay, asks the main controller to show the
 * CxF3 import screen and returns a factory-made success result. The controller is stored when the
 * command is constructed.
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

public class OpenImportCxF3Command : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenImportCxF3Command
{
    private readonly IMainControllerPoco mainController;

    public OpenImportCxF3Command(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    /// <summary>
    /// Associates this class with its ColibriCommandType value.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenImportCxF3ColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // Using ConfigureAwait(true) keeps the following navigation on the captured context.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
        this.mainController.ToImportCxF3();
        return CommandResult.CreateSuccessCommandResult();
    }
}

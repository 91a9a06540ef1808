/*
 * Opens the gamut viewer: after the view model's loading-animation delay finishes, the injected
 * main controller performs the navigation and a success result is returned.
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

public class OpenGamutViewerCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenGamutViewerCommand
{
    private readonly IMainControllerPoco mainController;

    public OpenGamutViewerCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    /// <summary>
    /// Links this class to its ColibriCommandType value.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenGamutViewerColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) brings execution back to the captured context before the controller
        // is called.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
        this.mainController.ToGamutViewer();
        return CommandResult.CreateSuccessCommandResult();
    }
}

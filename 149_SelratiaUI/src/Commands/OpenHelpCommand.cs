/*
 * Shows the help screen: the view model's loading-animation delay is awaited, the main controller
 * stored at construction navigates, and a successful result with an empty message is returned.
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

public class OpenHelpCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenHelpCommand
{
    private readonly IMainControllerPoco mainController;

    public OpenHelpCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    /// <summary>
    /// Binds this command to its ColibriCommandType entry.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenHelpColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // The controller call waits for this delay and runs on the captured context afterwards.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
        this.mainController.ToHelp();
        return new CommandResult(true, string.Empty);
    }
}

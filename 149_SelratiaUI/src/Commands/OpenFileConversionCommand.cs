/*
 * Asynchronous main-menu command: waits on the view model's loading-animation delay, then tells
 * the injected main controller to show the file conversion screen and reports success. The
 * cancellation token passed in is not consulted.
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

public class OpenFileConversionCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenFileConversionCommand
{
    private readonly IMainControllerPoco mainController;

    public OpenFileConversionCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    /// <summary>
    /// Selects this command's entry in ColibriCommandType.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenFileConversionColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // Awaited with ConfigureAwait(true), so navigation resumes on the captured context.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
        this.mainController.ToFileConversion();
        // Success comes from the CommandResult factory rather than the constructor used by some
        // sibling commands.
        return CommandResult.CreateSuccessCommandResult();
    }
}

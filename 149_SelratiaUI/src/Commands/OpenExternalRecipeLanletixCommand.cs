/*
 * Runs as an asynchronous command on the modal-stack and main view model: it first awaits the view
 * model's loading-animation delay, then requests the screen change from the main controller held
 * since construction.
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
/// Main-menu command that opens the Lanletix external recipe screen through the main controller. The
/// result is always success with an empty message.
/// </summary>
public class OpenExternalRecipeLanletixCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenExternalRecipeLanletixCommand
{
    private readonly IMainControllerPoco mainController;

    public OpenExternalRecipeLanletixCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    /// <summary>
    /// Maps this command to its ColibriCommandType value.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenExternalRecipeLanletixColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // The continuation is kept on the captured context by ConfigureAwait(true), so navigation
        // below happens there after the delay has completed.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
        this.mainController.ToExternalRecipeLanletix();
        return new CommandResult(true, string.Empty);
    }
}

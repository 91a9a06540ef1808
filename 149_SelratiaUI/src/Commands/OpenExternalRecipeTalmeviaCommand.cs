/*
 * Awaits the loading-animation delay on the view model passed in, then hands navigation to the
 * main controller injected at construction. The same controller instance serves every run of the
 * command.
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
/// Main-menu command that opens the Talmevia external recipe screen through the main controller. It
/// always reports success with an empty message.
/// </summary>
public class OpenExternalRecipeTalmeviaCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenExternalRecipeTalmeviaCommand
{
    private readonly IMainControllerPoco mainController;

    public OpenExternalRecipeTalmeviaCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
    }

    /// <summary>
    /// Identifies this command through its ColibriCommandType value.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenExternalRecipeTalmeviaColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // The delay is awaited before navigating, and ConfigureAwait(true) keeps the next call on
        // the captured context.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
        this.mainController.ToExternalRecipeTalmevia();
        return new CommandResult(true, string.Empty);
    }
}

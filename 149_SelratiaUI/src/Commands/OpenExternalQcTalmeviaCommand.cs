/*
 * Switches the main controller to the Talmevia external QC view, which is separate from the
 * Talmevia configuration command. Execution awaits the view model's loading-animation delay, calls
 * ToExternalQCTalmevia, and returns a result built with true. The controller held from
 * construction is the command's only added state.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Framework.Attributes;

namespace Selratia.Ui.Commands;

/// <summary>
///     Open ExternalQcTalmevia.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenExternalQcTalmeviaCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenExternalQcTalmeviaCommand
{
    /// <summary>
    /// Injected controller that performs the Talmevia QC switch.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenExternalQcTalmeviaCommand" /> class.
    /// </summary>
    public OpenExternalQcTalmeviaCommand(
        IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory) => this.mainController = mainController;

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenExternalQcTalmeviaColibriCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) keeps the continuation, and therefore the controller call, on the
        // captured context.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToExternalQCTalmevia();
        // An exception from the delay or the switch bypasses this fixed result.
        return new CommandResult(true, string.Empty);
    }
}

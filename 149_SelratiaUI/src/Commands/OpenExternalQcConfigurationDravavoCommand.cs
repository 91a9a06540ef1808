/*
 * Switches the main controller to the Dravavo external QC configuration view. The command takes no
 * input beyond the shared view-model parameters. It awaits their loading-animation delay, then
 * calls the controller, then returns a result built with true. Any exception from either step
 * propagates to the base command instead of producing a result.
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
///     Open Configuration of Dravavo.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenExternalQcConfigurationDravavoCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenExternalQcConfigurationDravavoCommand
{
    /// <summary>
    /// Injected controller; the view switch happens entirely through this reference.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenExternalQcConfigurationDravavoCommand" /> class
    /// </summary>
    public OpenExternalQcConfigurationDravavoCommand(
        IColibriLoggerSingleton logger,
        IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory) => this.mainController = mainController;

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenExternalQcConfigurationDravavoColibriCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // The delay must finish before the switch, and ConfigureAwait(true) returns to the
        // captured context so that the controller runs there.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToExternalQCConfigurationDravavo();
        // The true result is fixed and is not taken from the controller call.
        return new CommandResult(true, string.Empty);
    }
}

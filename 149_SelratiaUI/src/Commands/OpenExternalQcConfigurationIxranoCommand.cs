/*
 * Switches the main controller to the Ixrano external QC configuration view. The flow is linear.
 * First the parameters' loading-animation delay is awaited on the captured context, then
 * ToExternalQcConfigurationIxrano is called, and finally a result built with true is returned. The
 * controller is the only thing the constructor keeps beyond what it passes to the base class.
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
///     Open Configuration of Ixrano.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenExternalQcConfigurationIxranoCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenExternalQcConfigurationIxranoCommand
{
    /// <summary>
    /// Controller that receives the Ixrano configuration switch.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenExternalQcConfigurationIxranoCommand" /> class
    /// </summary>
    public OpenExternalQcConfigurationIxranoCommand(
        IColibriLoggerSingleton logger,
        IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory) => this.mainController = mainController;

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenExternalQcConfigurationIxranoColibriCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // Resuming on the captured context ensures that the controller call below runs where the
        // command was invoked.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToExternalQcConfigurationIxrano();
        // This result is reached only when both steps above complete without throwing.
        return new CommandResult(true, string.Empty);
    }
}

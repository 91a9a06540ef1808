/*
 * Switches the main controller to the Talmevia external QC configuration view. Execution awaits
 * the loading-animation delay on the passed view model, calls ToExternalQCConfigurationTalmevia,
 * and returns a result built with true. The constructor forwards the logger and object factory to
 * the base command and keeps only the controller for this single call.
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
///     Open Configuration of Talmevia.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenExternalQcConfigurationTalmeviaCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenExternalQcConfigurationTalmeviaCommand
{
    /// <summary>
    /// Sole field: the controller that changes the view.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenExternalQcConfigurationTalmeviaCommand" /> class
    /// </summary>
    public OpenExternalQcConfigurationTalmeviaCommand(
        IColibriLoggerSingleton logger,
        IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory) => this.mainController = mainController;

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenExternalQcConfigurationTalmeviaColibriCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // The delay is awaited first, and ConfigureAwait(true) brings the continuation back to the
        // invoking context before the switch happens.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToExternalQCConfigurationTalmevia();
        // The result is fixed and does not depend on anything the controller reports.
        return new CommandResult(true, string.Empty);
    }
}

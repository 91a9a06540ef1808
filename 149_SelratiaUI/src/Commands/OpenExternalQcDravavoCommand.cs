/*
 * Switches the main controller to the Dravavo external QC view, as opposed to its configuration
 * view. The command awaits the loading-animation delay on the parameters, then calls
 * ToExternalQCDravavo, and reports a result built with true. The only state it keeps is the
 * controller passed into the constructor.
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
///     Open ExternalQc Dravavo.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenExternalQcDravavoCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenExternalQcDravavoCommand
{
    /// <summary>
    /// Controller that performs the switch to the Dravavo QC view.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenExternalQcDravavoCommand" /> class.
    /// </summary>
    public OpenExternalQcDravavoCommand(
        IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory) => this.mainController = mainController;

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenExternalQcDravavoColibriCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) keeps the view switch that follows on the captured context instead
        // of a pool thread.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToExternalQCDravavo();
        // Reached only if neither the delay nor the switch throws.
        return new CommandResult(true, string.Empty);
    }
}

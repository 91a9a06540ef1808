/*
 * Moves the main controller to the dispenser maintenance view when the command runs. The
 * constructor passes the logger and object factory to the base command and keeps only the
 * controller. OnExecuteAsync awaits the loading-animation delay on the given view model, calls the
 * controller, and returns a result built with true.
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
///     Open DispenserMaintenance.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenDispenserMaintenanceCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenDispenserMaintenanceCommand
{
    /// <summary>
    /// Controller that does the view switch; it is the only field this command adds.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenDispenserMaintenanceCommand" /> class.
    /// </summary>
    public OpenDispenserMaintenanceCommand(
        IColibriLoggerSingleton logger,
        IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory) => this.mainController = mainController;

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenDispenserMaintenanceColibriCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) resumes on the context that started the command, so the controller
        // call below runs there and not on a pool thread.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToDispenserMaintenance();
        // The true result does not reflect anything the controller returns; if the delay or the
        // switch throws, this line is never reached.
        return new CommandResult(true, string.Empty);
    }
}

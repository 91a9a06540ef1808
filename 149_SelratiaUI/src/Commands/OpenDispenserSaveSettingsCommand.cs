/*
 * Moves the main controller to the dispenser save-settings view when the command runs. It follows
 * the same steps as the other controller-backed commands here: await the view model's
 * loading-animation delay, switch views through the controller, then return a result built with
 * true. The controller is the only state the command keeps.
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
///     Open Settings of dispenser.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenDispenserSaveSettingsCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenDispenserSaveSettingsCommand
{
    /// <summary>
    /// Injected controller that receives the ToDispenserSaveSettings call.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenDispenserSaveSettingsCommand" /> class
    /// </summary>
    public OpenDispenserSaveSettingsCommand(
        IColibriLoggerSingleton logger,
        IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory) => this.mainController = mainController;

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenDispenserSaveSettingsColibriCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // The await resumes on the captured context (ConfigureAwait(true)), so the view switch
        // that follows runs on the same context that invoked the command.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToDispenserSaveSettings();
        // A fault in the delay or in the controller propagates as an exception and skips this
        // result.
        return new CommandResult(true, string.Empty);
    }
}

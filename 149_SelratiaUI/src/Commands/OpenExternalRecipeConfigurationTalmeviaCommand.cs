/*
 * Switches the main controller to the Talmevia external recipe configuration view. The summary
 * comment above describes it only as the configuration of Talmevia, but the controller call
 * targets the recipe configuration. Execution awaits the loading-animation delay on the
 * parameters, calls ToExternalRecipeConfigurationTalmevia, and returns a result built with true.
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
public class OpenExternalRecipeConfigurationTalmeviaCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenExternalRecipeConfigurationTalmeviaCommand
{
    /// <summary>
    /// Controller that receives the recipe-configuration switch; it is the only field this command
    /// adds.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenExternalRecipeConfigurationTalmeviaCommand" /> class
    /// </summary>
    public OpenExternalRecipeConfigurationTalmeviaCommand(
        IColibriLoggerSingleton logger,
        IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory) => this.mainController = mainController;

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenExternalRecipeConfigurationTalmeviaColibriCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // The delay must finish before the switch, and ConfigureAwait(true) makes the switch run
        // on the context that invoked the command.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToExternalRecipeConfigurationTalmevia();
        // A fixed true result, reached only after both awaited and synchronous steps succeed.
        return new CommandResult(true, string.Empty);
    }
}

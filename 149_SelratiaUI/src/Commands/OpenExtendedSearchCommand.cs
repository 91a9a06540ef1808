/*
 * Opens the extended search through the main controller. Execution awaits the view model's
 * loading-animation delay, calls the controller's extended-search method with true, and returns a
 * result built with true. The constructor passes the logger and object factory to the base command
 * and stores only the controller.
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
///     Open ExtendedSearch.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenExtendedSearchCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenExtendedSearchCommand
{
    /// <summary>
    /// Only state added by this command; it receives the extended-search call.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenExtendedSearchCommand" /> class.
    /// </summary>
    public OpenExtendedSearchCommand(
        IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory) => this.mainController = mainController;

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenExtendedSearchColibriCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) keeps the following controller call on the invoking context.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        // The argument is fixed at true for every execution of this command.
        mainController.ToExtendedSearch(true);
        return new CommandResult(true, string.Empty);
    }
}

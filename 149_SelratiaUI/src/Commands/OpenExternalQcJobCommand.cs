/*
 * Switches the main controller to the external QC job view. The sequence is fixed: await the
 * parameters' loading-animation delay on the captured context, call ToExternalQcJob, and return a
 * result built with true. The constructor stores only the controller and hands the logger and
 * object factory to the base command.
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
///     Open ExternalQcJob.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenExternalQcJobCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenExternalQcJobCommand
{
    /// <summary>
    /// Controller through which the job view is opened.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenExternalQcJobCommand" /> class.
    /// </summary>
    public OpenExternalQcJobCommand(
        IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory) => this.mainController = mainController;

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenExternalQcJobColibriCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // Resuming on the captured context keeps ToExternalQcJob on the invoking context.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToExternalQcJob();
        // The result is fixed and is not checked against the controller's outcome.
        return new CommandResult(true, string.Empty);
    }
}

/*
 * Shows the evaluation dashboard by making a new view model from the object factory and setting it
 * as the current view model on the given parameters. Each run creates a fresh instance, so no
 * dashboard state carries over from one execution to the next. The cancellation token is passed on
 * to the view-model switch.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Evaluation.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Framework.Attributes;

namespace Selratia.Ui.Commands;

/// <summary>
/// Open the evaluation dashboard.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenEvaluationDashboardCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
{
    /// <summary>
    /// Kept so each execution can create its own dashboard view model.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenEvaluationDashboardCommand" /> class.
    /// </summary>
    public OpenEvaluationDashboardCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenEvaluationDashboardCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        var vm = objectFactory.Create<EvaluationDashboardViewModel>();
        // The third argument is passed as 0. ConfigureAwait(false) is used because the code after
        // the await only builds the result and does not touch the UI.
        await parameters.SetCurrentViewModelAsync(vm, cancellationToken, 0).ConfigureAwait(false);
        // Reached only when the switch completes without throwing or being cancelled.
        return CommandResult.CreateSuccessCommandResult();
    }
}

/*
 * Shows the evaluation jobs page by creating its view model through the object factory and making
 * it the current view model on the passed parameters. A new instance is created on every
 * execution, and the cancellation token flows into the switch, so a cancelled switch ends the
 * command without a result.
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
/// Open the evaluation jobs page.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenEvaluationJobsCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
{
    /// <summary>
    /// Factory that supplies a new jobs view model on each run.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenEvaluationJobsCommand" /> class.
    /// </summary>
    public OpenEvaluationJobsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenEvaluationJobsCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        var vm = objectFactory.Create<EvaluationJobsViewModel>();
        // The continuation does no UI work, so resuming off the captured context
        // (ConfigureAwait(false)) is sufficient here.
        await parameters.SetCurrentViewModelAsync(vm, cancellationToken, 0).ConfigureAwait(false);
        // Success is reported only after the awaited switch has returned normally.
        return CommandResult.CreateSuccessCommandResult();
    }
}

/*
 * Shows the evaluation template manager. On each execution the object factory builds a new manager
 * view model, which is then installed as the current view model through the parameters'
 * SetCurrentViewModelAsync, with the cancellation token forwarded. The result is success once that
 * await returns, and any exception or cancellation passes straight to the caller.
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
/// Open the evaluation template manager.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenEvaluationTemplateManagerCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
{
    /// <summary>
    /// Source of the template manager view model created during each execution.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenEvaluationTemplateManagerCommand" /> class.
    /// </summary>
    public OpenEvaluationTemplateManagerCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenEvaluationTemplateManagerCommand;

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // A fresh instance per run means that reopening the manager does not reuse the previous
        // view model.
        var vm = objectFactory.Create<EvaluationTemplateManagerViewModel>();
        // ConfigureAwait(false) is acceptable because only the result is built after this await.
        await parameters.SetCurrentViewModelAsync(vm, cancellationToken, 0).ConfigureAwait(false);
        return CommandResult.CreateSuccessCommandResult();
    }
}

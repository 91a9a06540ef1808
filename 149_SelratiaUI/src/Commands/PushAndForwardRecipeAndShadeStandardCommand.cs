/*
 * Wraps PushRecipeAndDirectlyAssignUiService as a context-menu command for recipes. CanExecute and
 * execution both go to that one injected service. The command itself only turns a completed call
 * into a success result. A second public method lets callers that have only a recipe Oid and a
 * toast provider reach the service's classic-path send.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.Commands;

public class PushAndForwardRecipeAndShadeStandardCommand : BaseCommandAsyncWithBaseResult<SendRecipeToDestinationParameters>, IContextMenuCommand<SendRecipeToDestinationParameters>
{
    private readonly PushRecipeAndDirectlyAssignUiService pushRecipeAndDirectlyAssignUiService;

    public PushAndForwardRecipeAndShadeStandardCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory,
        PushRecipeAndDirectlyAssignUiService pushRecipeAndDirectlyAssignUiService)
        : base(logger, objectFactory)
    {
        this.pushRecipeAndDirectlyAssignUiService = pushRecipeAndDirectlyAssignUiService;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.PushAndForwardRecipeAndShadeStandardCommand;

    protected override Task<ICommandResultBase> OnExecuteAsync(SendRecipeToDestinationParameters parameters, CancellationToken cancellationToken)
    {
        return SendToDirectTrackAsync(parameters, cancellationToken);
    }

    public bool CanExecute(SendRecipeToDestinationParameters contextMenuParameters)
    {
        return pushRecipeAndDirectlyAssignUiService.IsSendAllowed(contextMenuParameters);
    }

    /// <summary>
    /// Skips the parameters object and passes the toast provider and recipe Oid straight to the
    /// service. It reports success once that task completes. An exception from the service
    /// propagates to the caller instead of becoming a failed result.
    /// </summary>
    public async Task<ICommandResultBase> SendToFastTrackFromClassicAsync(IToastProvider toastProvider, Guid recipeOid, CancellationToken ct)
    {
        await pushRecipeAndDirectlyAssignUiService.SendToPosAsyncFromClassic(toastProvider, recipeOid, ct);
        return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// The service call is awaited before the result is built, so a fault surfaces as an exception
    /// and is not reported as success.
    /// </summary>
    private async Task<ICommandResultBase> SendToDirectTrackAsync(SendRecipeToDestinationParameters parameters, CancellationToken cancellationToken)
    {
        await pushRecipeAndDirectlyAssignUiService.ExecuteAsync(parameters, cancellationToken)
            .ConfigureAwait(false);
        return CommandResult.CreateSuccessCommandResult();
    }
}

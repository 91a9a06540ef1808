/*
 * Recipe hub command that runs the shared base flow in Push mode. It keeps its own reference to
 * the UI service so it can expose an extra entry point for the classic path, which works from a
 * result Oid instead of context-menu parameters.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.Services;
using Selratia.Domain.Commands;

namespace Selratia.Ui.Commands;

public class PushRecipeToHubCommand : PushRecipeToHubCommandBase
{
    private readonly PushRecipeToColorHubUiService pushRecipeToPosUiService;

    public PushRecipeToHubCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory, PushRecipeToColorHubUiService pushRecipeToPosUiService)
        : base(logger, objectFactory, pushRecipeToPosUiService)
    {
        this.pushRecipeToPosUiService = pushRecipeToPosUiService;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.PushRecipeToHubCommand;

    protected override HubRecipePushMode Mode => HubRecipePushMode.Push;

    /// <summary>
    /// This entry point always passes HubRecipePushMode.Forward, not this command's Mode. The
    /// caller supplies the replace-confirmation callback.
    /// </summary>
    public Task<ICommandResultBase> PushRecipeItemAsyncFromClassic(Guid resultOid, ConfirmReplaceRecipe confirmReplace, CancellationToken ct)
    {
        return this.pushRecipeToPosUiService.PushRecipeItemAsyncFromClassic(resultOid, HubRecipePushMode.Forward, confirmReplace, ct);
    }
}

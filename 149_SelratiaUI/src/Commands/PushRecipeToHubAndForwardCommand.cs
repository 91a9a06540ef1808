/*
 * Recipe hub command that runs the shared PushRecipeToHubCommandBase flow with the mode set to
 * Forward. It differs from PushRecipeToHubCommand only in that mode and in its command type.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.Services;

namespace Selratia.Ui.Commands;

public class PushRecipeToHubAndForwardCommand : PushRecipeToHubCommandBase
{
    public PushRecipeToHubAndForwardCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory, PushRecipeToColorHubUiService pushRecipeToPosUiService)
        : base(logger, objectFactory, pushRecipeToPosUiService)
    {
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.PushRecipeToHubAndForwardCommand;

    protected override HubRecipePushMode Mode => HubRecipePushMode.Forward;
}

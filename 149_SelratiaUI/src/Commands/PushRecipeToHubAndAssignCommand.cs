/*
 * Push-and-assign recipe command that fixes the push mode to Push. All execution and availability
 * logic lives in PushAndAssignRecipeCommandBase, which receives the injected service. This class
 * adds only the command type and mode.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.Services;

namespace Selratia.Ui.Commands;

public class PushRecipeToHubAndAssignCommand : PushAndAssignRecipeCommandBase
{
    public PushRecipeToHubAndAssignCommand(
        IColibriLoggerSingleton logger,
        IObjectFactory objectFactory,
        PushAndAssignRecipeUiService pushAndAssignRecipeUiService)
        : base(logger, objectFactory, pushAndAssignRecipeUiService)
    {
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.PushRecipeToHubAndAssignCommand;

    protected override HubRecipePushMode Mode => HubRecipePushMode.Push;
}

/*
 * Standard hub command that runs the shared PushStandardToHubCommandBase flow in Push mode. It
 * adds only its command type and the mode.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.Services;

namespace Selratia.Ui.Commands;

public class PushStandardToHubCommand : PushStandardToHubCommandBase
{
    public PushStandardToHubCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory, PushStandardUiService pushStandardUiService)
        : base(logger, objectFactory, pushStandardUiService)
    {
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.PushStandardToHubCommand;

    protected override HubStandardPushMode PushMode => HubStandardPushMode.Push;
}

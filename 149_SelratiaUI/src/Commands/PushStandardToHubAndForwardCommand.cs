/*
 * Standard hub command that runs the shared PushStandardToHubCommandBase flow in Forward mode.
 * Collection selection, availability checks and the push all come from the base.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.Services;

namespace Selratia.Ui.Commands;

public class PushStandardToHubAndForwardCommand : PushStandardToHubCommandBase
{
    public PushStandardToHubAndForwardCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory, PushStandardUiService pushStandardUiService)
        : base(logger, objectFactory, pushStandardUiService)
    {
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.PushStandardToHubAndForwardCommand;

    protected override HubStandardPushMode PushMode => HubStandardPushMode.Forward;
}

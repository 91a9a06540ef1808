using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;

namespace Selratia.ExternalQC.Dravavo.Adapter;

[DebuggerStepThrough]
[GeneratedCode("System.ServiceModel", "4.0.0.0")]
public class ColibriDispatcherClient : ClientBase<IColibriDispatcher>, IColibriDispatcher
{
    public ColibriDispatcherClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
        : base(binding, remoteAddress)
    {
    }

    public GetAuftraegeResp GetAuftraege(GetAuftraegeRequ getAuftraegeRequ)
    {
        return base.Channel.GetAuftraege(getAuftraegeRequ);
    }

    public GetAvailableStandardsResp GetAvailableStandards(GetAvailableStandardsRequ getAvailableStandardsRequ)
    {
        return base.Channel.GetAvailableStandards(getAvailableStandardsRequ);
    }

    public GetStandardResp GetStandard(GetStandardRequ getStandardRequ)
    {
        return base.Channel.GetStandard(getStandardRequ);
    }

    public SendMessungResp SendMessung(SendMessungRequ sendMessungRequ)
    {
        return base.Channel.SendMessung(sendMessungRequ);
    }

    public SendStandardResp SendStandard(SendStandardRequ sendStandardRequ)
    {
        return base.Channel.SendStandard(sendStandardRequ);
    }
}

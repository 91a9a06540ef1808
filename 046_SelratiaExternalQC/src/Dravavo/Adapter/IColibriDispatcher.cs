using System.CodeDom.Compiler;
using System.ServiceModel;

namespace Selratia.ExternalQC.Dravavo.Adapter;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[ServiceContract(Namespace = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher", ConfigurationName = "ExternalQC.Dravavo.Adapter.IColibriDispatcher")]
public interface IColibriDispatcher
{
    [OperationContract(Action = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher/IColibriDispatcher/GetAuftraege", ReplyAction = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher/IColibriDispatcher/GetAuftraegeResponse")]
    GetAuftraegeResp GetAuftraege(GetAuftraegeRequ getAuftraegeRequ);

    [OperationContract(Action = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher/IColibriDispatcher/GetAvailableStandards", ReplyAction = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher/IColibriDispatcher/GetAvailableStandardsResponse")]
    GetAvailableStandardsResp GetAvailableStandards(GetAvailableStandardsRequ getAvailableStandardsRequ);

    [OperationContract(Action = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher/IColibriDispatcher/GetStandard", ReplyAction = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher/IColibriDispatcher/GetStandardResponse")]
    GetStandardResp GetStandard(GetStandardRequ getStandardRequ);

    [OperationContract(Action = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher/IColibriDispatcher/SendMessung", ReplyAction = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher/IColibriDispatcher/SendMessungResponse")]
    SendMessungResp SendMessung(SendMessungRequ sendMessungRequ);

    [OperationContract(Action = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher/IColibriDispatcher/SendStandard", ReplyAction = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher/IColibriDispatcher/SendStandardResponse")]
    SendStandardResp SendStandard(SendStandardRequ sendStandardRequ);
}

using System.CodeDom.Compiler;
using System.ServiceModel;
using global::Selratia.ExternalQC.Talmevia.Adapter.Oban;

namespace Selratia.ExternalQC.Talmevia.Adapter.Oban;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[ServiceContract(ConfigurationName = "ServiceReference1.TalmeviaLabsQWebServiceSoap")]
public interface TalmeviaLabsQWebServiceSoap
{
    [OperationContract(Action = "http://tempuri.org/queryWorklist", ReplyAction = "*")]
    [XmlSerializerFormat(SupportFaults = true)]
    queryWorklistResponse queryWorklist(queryWorklistRequest request);

    [OperationContract(Action = "http://tempuri.org/sendResult", ReplyAction = "*")]
    [XmlSerializerFormat(SupportFaults = true)]
    sendResultResponse sendResult(sendResultRequest request);

    [OperationContract(Action = "http://tempuri.org/ResponseFPAnfrage", ReplyAction = "*")]
    [XmlSerializerFormat(SupportFaults = true)]
    string ResponseFPAnfrage(string fANummer, string sprache);

    [OperationContract(Action = "http://tempuri.org/ResponseFPResultate", ReplyAction = "*")]
    [XmlSerializerFormat(SupportFaults = true)]
    string ResponseFPResultate(string fPResultateRequest);
}

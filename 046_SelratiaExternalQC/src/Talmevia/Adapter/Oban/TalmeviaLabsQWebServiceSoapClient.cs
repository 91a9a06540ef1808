using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using global::Selratia.ExternalQC.Talmevia.Adapter.Oban;

namespace Selratia.ExternalQC.Talmevia.Adapter.Oban;

[DebuggerStepThrough]
[GeneratedCode("System.ServiceModel", "4.0.0.0")]
public class TalmeviaLabsQWebServiceSoapClient : ClientBase<TalmeviaLabsQWebServiceSoap>, TalmeviaLabsQWebServiceSoap
{
    public TalmeviaLabsQWebServiceSoapClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
        : base(binding, remoteAddress)
    {
    }

    public queryWorklistResponse queryWorklist(queryWorklistRequest request)
    {
        return base.Channel.queryWorklist(request);
    }

    public sendResultResponse sendResult(sendResultRequest request)
    {
        return base.Channel.sendResult(request);
    }

    public string ResponseFPAnfrage(string fANummer, string sprache)
    {
        return base.Channel.ResponseFPAnfrage(fANummer, sprache);
    }

    public string ResponseFPResultate(string fPResultateRequest)
    {
        return base.Channel.ResponseFPResultate(fPResultateRequest);
    }
}

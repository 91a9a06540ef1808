using System.CodeDom.Compiler;
using System.ServiceModel;
using global::Selratia.ExternalQC.Talmevia.Adapter.Oban;

namespace Selratia.ExternalQC.Talmevia.Adapter;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[ServiceContract(Namespace = "http://www.icd.eu/labsqws/", ConfigurationName = "TalmeviaLabsQWebService.labsqsoap")]
public interface labsqsoap
{
    [OperationContract(Action = "http://labsqwebserver/labsqws/ws/write", ReplyAction = "http://www.icd.eu/labsqws/labsqsoap/writeResponse")]
    [XmlSerializerFormat(Style = OperationFormatStyle.Rpc, SupportFaults = true)]
    [return: MessageParameter(Name = "response")]
    WriteResponse write(WriteRequest request);

    [OperationContract(Action = "http://labsqwebserver/labsqws/ws/read", ReplyAction = "http://www.icd.eu/labsqws/labsqsoap/readResponse")]
    [XmlSerializerFormat(Style = OperationFormatStyle.Rpc, SupportFaults = true)]
    [return: MessageParameter(Name = "response")]
    ReadResponse read(ReadRequest request);

    [OperationContract(Action = "http://labsqwebserver/labsqws/ws/test", ReplyAction = "http://www.icd.eu/labsqws/labsqsoap/testResponse")]
    [XmlSerializerFormat(Style = OperationFormatStyle.Rpc, SupportFaults = true)]
    [return: MessageParameter(Name = "response")]
    TestResponse test(TestRequest request);

    [OperationContract(Action = "http://labsqwebserver/labsqws/ws/hello", ReplyAction = "http://www.icd.eu/labsqws/labsqsoap/helloResponse")]
    [XmlSerializerFormat(Style = OperationFormatStyle.Rpc, SupportFaults = true)]
    [return: MessageParameter(Name = "response")]
    string hello(string request);

    [OperationContract(Action = "http://labsqwebserver/labsqws/ws/setRead", ReplyAction = "http://www.icd.eu/labsqws/labsqsoap/setReadResponse")]
    [XmlSerializerFormat(Style = OperationFormatStyle.Rpc, SupportFaults = true)]
    [return: MessageParameter(Name = "response")]
    SetReadResponse setRead(SetReadRequest request);

    [OperationContract(Action = "http://labsqwebserver/labsqws/ws/queryInstrument", ReplyAction = "http://www.icd.eu/labsqws/labsqsoap/queryInstrumentResponse")]
    [XmlSerializerFormat(Style = OperationFormatStyle.Rpc, SupportFaults = true)]
    [return: MessageParameter(Name = "response")]
    QueryInstrumentResponse queryInstrument(QueryInstrumentRequest request);

    [OperationContract(Action = "http://labsqwebserver/labsqws/ws/queryWorklist", ReplyAction = "http://www.icd.eu/labsqws/labsqsoap/queryWorklistResponse")]
    [XmlSerializerFormat(Style = OperationFormatStyle.Rpc, SupportFaults = true)]
    [return: MessageParameter(Name = "response")]
    QueryWorklistResponse queryWorklist(QueryWorklistRequest request);

    [OperationContract(Action = "http://labsqwebserver/labsqws/ws/setWorklist", ReplyAction = "http://www.icd.eu/labsqws/labsqsoap/setWorklistResponse")]
    [XmlSerializerFormat(Style = OperationFormatStyle.Rpc, SupportFaults = true)]
    [return: MessageParameter(Name = "response")]
    SetWorklistResponse setWorklist(SetWorklistRequest request);

    [OperationContract(Action = "http://labsqwebserver/labsqws/ws/sendResult", ReplyAction = "http://www.icd.eu/labsqws/labsqsoap/sendResultResponse")]
    [XmlSerializerFormat(Style = OperationFormatStyle.Rpc, SupportFaults = true)]
    [return: MessageParameter(Name = "response")]
    SendResultResponse sendResult(SendResultRequest request);
}

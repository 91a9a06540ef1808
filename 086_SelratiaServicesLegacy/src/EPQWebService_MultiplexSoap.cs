using Selratia.Services.Legacy;
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="urn:schemas-iwaysoftware-com:iwse", ConfigurationName="EPQWebService_MultiplexSoap")]
public interface EPQWebService_MultiplexSoap
{
    
    [System.ServiceModel.OperationContractAttribute(Action="EPQWebService_Multiplex.EPQWebService_T1Request@test@@", ReplyAction="*")]
    [System.ServiceModel.FaultContractAttribute(typeof(schemasiwaysoftwarecom.iwse.adapterexception), Action="EPQWebService_Multiplex.EPQWebService_T1Request@test@@", Name="adapterexception")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    EPQWebService_T1Response1 EPQWebService_T1(EPQWebService_T1Request request);
    
    [System.ServiceModel.OperationContractAttribute(Action="EPQWebService_Multiplex.EPQWebService_T1Request@test@@", ReplyAction="*")]
    System.Threading.Tasks.Task<EPQWebService_T1Response1> EPQWebService_T1Async(EPQWebService_T1Request request);
    
    [System.ServiceModel.OperationContractAttribute(Action="EPQWebService_Multiplex.EPQWebService_T2aRequest@test@@", ReplyAction="*")]
    [System.ServiceModel.FaultContractAttribute(typeof(schemasiwaysoftwarecom.iwse.adapterexception), Action="EPQWebService_Multiplex.EPQWebService_T2aRequest@test@@", Name="adapterexception")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    EPQWebService_T2aResponse1 EPQWebService_T2a(EPQWebService_T2aRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="EPQWebService_Multiplex.EPQWebService_T2aRequest@test@@", ReplyAction="*")]
    System.Threading.Tasks.Task<EPQWebService_T2aResponse1> EPQWebService_T2aAsync(EPQWebService_T2aRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="EPQWebService_Multiplex.EPQWebService_T2bRequest@test@@", ReplyAction="*")]
    [System.ServiceModel.FaultContractAttribute(typeof(schemasiwaysoftwarecom.iwse.adapterexception), Action="EPQWebService_Multiplex.EPQWebService_T2bRequest@test@@", Name="adapterexception")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    EPQWebService_T2bResponse1 EPQWebService_T2b(EPQWebService_T2bRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="EPQWebService_Multiplex.EPQWebService_T2bRequest@test@@", ReplyAction="*")]
    System.Threading.Tasks.Task<EPQWebService_T2bResponse1> EPQWebService_T2bAsync(EPQWebService_T2bRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="EPQWebService_Multiplex.EPQWebService_T2cRequest@test@@", ReplyAction="*")]
    [System.ServiceModel.FaultContractAttribute(typeof(schemasiwaysoftwarecom.iwse.adapterexception), Action="EPQWebService_Multiplex.EPQWebService_T2cRequest@test@@", Name="adapterexception")]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    EPQWebService_T2cResponse1 EPQWebService_T2c(EPQWebService_T2cRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="EPQWebService_Multiplex.EPQWebService_T2cRequest@test@@", ReplyAction="*")]
    System.Threading.Tasks.Task<EPQWebService_T2cResponse1> EPQWebService_T2cAsync(EPQWebService_T2cRequest request);
}

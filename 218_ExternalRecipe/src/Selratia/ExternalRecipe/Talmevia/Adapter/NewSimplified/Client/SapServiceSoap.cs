using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.Client {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Colibri.ExternalRecipe.Talmevia.Adapter.NewSimplified.Client.SapServiceSoap")]
    public interface SapServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Y_PP_CL_GET_PRODORD_DATA", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Y_PP_CL_GET_PRODORD_DATAResponse Y_PP_CL_GET_PRODORD_DATA(Y_PP_CL_GET_PRODORD_DATARequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Y_PP_CL_GET_PRODORD_DATA", ReplyAction="*")]
        System.Threading.Tasks.Task<Y_PP_CL_GET_PRODORD_DATAResponse> Y_PP_CL_GET_PRODORD_DATAAsync(Y_PP_CL_GET_PRODORD_DATARequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Y_PP_CL_CREATE_PRODSEQUENCE", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Y_PP_CL_CREATE_PRODSEQUENCEResponse Y_PP_CL_CREATE_PRODSEQUENCE(Y_PP_CL_CREATE_PRODSEQUENCERequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Y_PP_CL_CREATE_PRODSEQUENCE", ReplyAction="*")]
        System.Threading.Tasks.Task<Y_PP_CL_CREATE_PRODSEQUENCEResponse> Y_PP_CL_CREATE_PRODSEQUENCEAsync(Y_PP_CL_CREATE_PRODSEQUENCERequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Y_PP_CL_GET_SEQUENCE_QTY", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Y_PP_CL_GET_SEQUENCE_QTYResponse Y_PP_CL_GET_SEQUENCE_QTY(Y_PP_CL_GET_SEQUENCE_QTYRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Y_PP_CL_GET_SEQUENCE_QTY", ReplyAction="*")]
        System.Threading.Tasks.Task<Y_PP_CL_GET_SEQUENCE_QTYResponse> Y_PP_CL_GET_SEQUENCE_QTYAsync(Y_PP_CL_GET_SEQUENCE_QTYRequest request);
    }
}

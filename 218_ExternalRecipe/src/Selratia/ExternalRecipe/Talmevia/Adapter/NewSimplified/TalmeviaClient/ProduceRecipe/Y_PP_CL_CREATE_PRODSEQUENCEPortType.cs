using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.ProduceRecipe {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="Y_PP_CL_CREATE_PRODSEQUENCE.PortType", Namespace="urn:sap-com:document:sap:rfc:functions", ConfigurationName="Colibri.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.ProduceRecipe.Y_PP_" +
        "CL_CREATE_PRODSEQUENCEPortType")]
    public interface Y_PP_CL_CREATE_PRODSEQUENCEPortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_CREATE_PRODSEQUENCE.PortType:Y_PP_C" +
            "L_CREATE_PRODSEQUENCERequest", ReplyAction="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_CREATE_PRODSEQUENCE.PortType:Y_PP_C" +
            "L_CREATE_PRODSEQUENCEResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Y_PP_CL_CREATE_PRODSEQUENCEResponse Y_PP_CL_CREATE_PRODSEQUENCE(Y_PP_CL_CREATE_PRODSEQUENCERequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_CREATE_PRODSEQUENCE.PortType:Y_PP_C" +
            "L_CREATE_PRODSEQUENCERequest", ReplyAction="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_CREATE_PRODSEQUENCE.PortType:Y_PP_C" +
            "L_CREATE_PRODSEQUENCEResponse")]
        System.Threading.Tasks.Task<Y_PP_CL_CREATE_PRODSEQUENCEResponse> Y_PP_CL_CREATE_PRODSEQUENCEAsync(Y_PP_CL_CREATE_PRODSEQUENCERequest request);
    }
}

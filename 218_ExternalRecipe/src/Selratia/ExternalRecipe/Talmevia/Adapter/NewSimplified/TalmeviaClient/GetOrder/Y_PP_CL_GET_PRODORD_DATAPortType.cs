using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetOrder {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="Y_PP_CL_GET_PRODORD_DATA.PortType", Namespace="urn:sap-com:document:sap:rfc:functions", ConfigurationName="Colibri.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetOrder.Y_PP_" +
        "CL_GET_PRODORD_DATAPortType")]
    public interface Y_PP_CL_GET_PRODORD_DATAPortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_GET_PRODORD_DATA.PortType:Y_PP_CL_GET" +
            "_PRODORD_DATARequest", ReplyAction="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_GET_PRODORD_DATA.PortType:Y_PP_CL_GET" +
            "_PRODORD_DATAResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Y_PP_CL_GET_PRODORD_DATAResponse Y_PP_CL_GET_PRODORD_DATA(Y_PP_CL_GET_PRODORD_DATARequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_GET_PRODORD_DATA.PortType:Y_PP_CL_GET" +
            "_PRODORD_DATARequest", ReplyAction="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_GET_PRODORD_DATA.PortType:Y_PP_CL_GET" +
            "_PRODORD_DATAResponse")]
        System.Threading.Tasks.Task<Y_PP_CL_GET_PRODORD_DATAResponse> Y_PP_CL_GET_PRODORD_DATAAsync(Y_PP_CL_GET_PRODORD_DATARequest request);
    }
}

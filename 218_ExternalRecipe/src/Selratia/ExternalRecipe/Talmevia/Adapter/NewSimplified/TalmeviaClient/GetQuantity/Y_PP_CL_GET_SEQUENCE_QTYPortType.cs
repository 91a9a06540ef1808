using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetQuantity {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="Y_PP_CL_GET_SEQUENCE_QTY.PortType", Namespace="urn:sap-com:document:sap:rfc:functions", ConfigurationName="Colibri.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetQuantity.Y_PP_" +
        "CL_GET_SEQUENCE_QTYPortType")]
    public interface Y_PP_CL_GET_SEQUENCE_QTYPortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_GET_SEQUENCE_QTY.PortType:Y_PP_CL_GET" +
            "_SEQUENCE_QTYRequest", ReplyAction="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_GET_SEQUENCE_QTY.PortType:Y_PP_CL_GET" +
            "_SEQUENCE_QTYResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Y_PP_CL_GET_SEQUENCE_QTYResponse Y_PP_CL_GET_SEQUENCE_QTY(Y_PP_CL_GET_SEQUENCE_QTYRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_GET_SEQUENCE_QTY.PortType:Y_PP_CL_GET" +
            "_SEQUENCE_QTYRequest", ReplyAction="urn:sap-com:document:sap:rfc:functions:Y_PP_CL_GET_SEQUENCE_QTY.PortType:Y_PP_CL_GET" +
            "_SEQUENCE_QTYResponse")]
        System.Threading.Tasks.Task<Y_PP_CL_GET_SEQUENCE_QTYResponse> Y_PP_CL_GET_SEQUENCE_QTYAsync(Y_PP_CL_GET_SEQUENCE_QTYRequest request);
    }
}

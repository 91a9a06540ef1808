namespace Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetQuantity {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class YPP_CL_RESULT {
        
        private byte mESSAGE_TYPEField;
        
        private bool mESSAGE_TYPEFieldSpecified;
        
        private string mESSAGE_TEXTField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public byte MESSAGE_TYPE {
            get {
                return this.mESSAGE_TYPEField;
            }
            set {
                this.mESSAGE_TYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MESSAGE_TYPESpecified {
            get {
                return this.mESSAGE_TYPEFieldSpecified;
            }
            set {
                this.mESSAGE_TYPEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string MESSAGE_TEXT {
            get {
                return this.mESSAGE_TEXTField;
            }
            set {
                this.mESSAGE_TEXTField = value;
            }
        }
    }
}

namespace Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetQuantity {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class Y_PP_CL_GET_SEQUENCE_QTYPortTypeClient : System.ServiceModel.ClientBase<Y_PP_CL_GET_SEQUENCE_QTYPortType>, Y_PP_CL_GET_SEQUENCE_QTYPortType {
        
        public Y_PP_CL_GET_SEQUENCE_QTYPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Y_PP_CL_GET_SEQUENCE_QTYResponse Y_PP_CL_GET_SEQUENCE_QTYPortType.Y_PP_CL_GET_SEQUENCE_QTY(Y_PP_CL_GET_SEQUENCE_QTYRequest request) {
            return base.Channel.Y_PP_CL_GET_SEQUENCE_QTY(request);
        }
        
        public string Y_PP_CL_GET_SEQUENCE_QTY(string I_LANGUAGE, YPP_CL_LOG_DATA I_LOG_DATA, string I_PROD_ORDER_NR, string I_SEQUENCE_NR, out YPP_CL_RESULT E_RESULT, out string E_SEQUENCE_NR, out YPP_CL_GSQ_BOM_W_BATCH[] T_BOM_W_BATCH) {
            Y_PP_CL_GET_SEQUENCE_QTYRequest inValue = new Y_PP_CL_GET_SEQUENCE_QTYRequest();
            inValue.I_LANGUAGE = I_LANGUAGE;
            inValue.I_LOG_DATA = I_LOG_DATA;
            inValue.I_PROD_ORDER_NR = I_PROD_ORDER_NR;
            inValue.I_SEQUENCE_NR = I_SEQUENCE_NR;
            Y_PP_CL_GET_SEQUENCE_QTYResponse retVal = ((Y_PP_CL_GET_SEQUENCE_QTYPortType)(this)).Y_PP_CL_GET_SEQUENCE_QTY(inValue);
            E_RESULT = retVal.E_RESULT;
            E_SEQUENCE_NR = retVal.E_SEQUENCE_NR;
            T_BOM_W_BATCH = retVal.T_BOM_W_BATCH;
            return retVal.E_PROD_ORDER_NR;
        }
        
        public System.Threading.Tasks.Task<Y_PP_CL_GET_SEQUENCE_QTYResponse> Y_PP_CL_GET_SEQUENCE_QTYAsync(Y_PP_CL_GET_SEQUENCE_QTYRequest request) {
            return base.Channel.Y_PP_CL_GET_SEQUENCE_QTYAsync(request);
        }
    }
}

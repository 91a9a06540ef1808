namespace Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.ProduceRecipe {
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

namespace Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.ProduceRecipe {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class Y_PP_CL_CREATE_PRODSEQUENCEPortTypeClient : System.ServiceModel.ClientBase<Y_PP_CL_CREATE_PRODSEQUENCEPortType>, Y_PP_CL_CREATE_PRODSEQUENCEPortType {
        
        public Y_PP_CL_CREATE_PRODSEQUENCEPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Y_PP_CL_CREATE_PRODSEQUENCEResponse Y_PP_CL_CREATE_PRODSEQUENCEPortType.Y_PP_CL_CREATE_PRODSEQUENCE(Y_PP_CL_CREATE_PRODSEQUENCERequest request) {
            return base.Channel.Y_PP_CL_CREATE_PRODSEQUENCE(request);
        }
        
        public YPP_CL_RESULT Y_PP_CL_CREATE_PRODSEQUENCE(string I_LANGUAGE, YPP_CL_LOG_DATA I_LOG_DATA, string I_PROD_ORDER_NR, string I_SEQUENCE_NR, YPP_CL_CS_BOM_W_BATCH[] T_BOM_W_BATCH) {
            Y_PP_CL_CREATE_PRODSEQUENCERequest inValue = new Y_PP_CL_CREATE_PRODSEQUENCERequest();
            inValue.I_LANGUAGE = I_LANGUAGE;
            inValue.I_LOG_DATA = I_LOG_DATA;
            inValue.I_PROD_ORDER_NR = I_PROD_ORDER_NR;
            inValue.I_SEQUENCE_NR = I_SEQUENCE_NR;
            inValue.T_BOM_W_BATCH = T_BOM_W_BATCH;
            Y_PP_CL_CREATE_PRODSEQUENCEResponse retVal = ((Y_PP_CL_CREATE_PRODSEQUENCEPortType)(this)).Y_PP_CL_CREATE_PRODSEQUENCE(inValue);
            return retVal.E_RESULT;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Y_PP_CL_CREATE_PRODSEQUENCEResponse> Y_PP_CL_CREATE_PRODSEQUENCEPortType.Y_PP_CL_CREATE_PRODSEQUENCEAsync(Y_PP_CL_CREATE_PRODSEQUENCERequest request) {
            return base.Channel.Y_PP_CL_CREATE_PRODSEQUENCEAsync(request);
        }
        
        public System.Threading.Tasks.Task<Y_PP_CL_CREATE_PRODSEQUENCEResponse> Y_PP_CL_CREATE_PRODSEQUENCEAsync(string I_LANGUAGE, YPP_CL_LOG_DATA I_LOG_DATA, string I_PROD_ORDER_NR, string I_SEQUENCE_NR, YPP_CL_CS_BOM_W_BATCH[] T_BOM_W_BATCH) {
            Y_PP_CL_CREATE_PRODSEQUENCERequest inValue = new Y_PP_CL_CREATE_PRODSEQUENCERequest();
            inValue.I_LANGUAGE = I_LANGUAGE;
            inValue.I_LOG_DATA = I_LOG_DATA;
            inValue.I_PROD_ORDER_NR = I_PROD_ORDER_NR;
            inValue.I_SEQUENCE_NR = I_SEQUENCE_NR;
            inValue.T_BOM_W_BATCH = T_BOM_W_BATCH;
            return ((Y_PP_CL_CREATE_PRODSEQUENCEPortType)(this)).Y_PP_CL_CREATE_PRODSEQUENCEAsync(inValue);
        }
    }
}

namespace Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.Client {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SapServiceSoapClient : System.ServiceModel.ClientBase<SapServiceSoap>, SapServiceSoap {
        
        public SapServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public Y_PP_CL_GET_PRODORD_DATAResponse Y_PP_CL_GET_PRODORD_DATA(Y_PP_CL_GET_PRODORD_DATARequest request) {
            return base.Channel.Y_PP_CL_GET_PRODORD_DATA(request);
        }
        
        public System.Threading.Tasks.Task<Y_PP_CL_GET_PRODORD_DATAResponse> Y_PP_CL_GET_PRODORD_DATAAsync(Y_PP_CL_GET_PRODORD_DATARequest request) {
            return base.Channel.Y_PP_CL_GET_PRODORD_DATAAsync(request);
        }


        public Y_PP_CL_CREATE_PRODSEQUENCEResponse Y_PP_CL_CREATE_PRODSEQUENCE(Y_PP_CL_CREATE_PRODSEQUENCERequest request) {
            return base.Channel.Y_PP_CL_CREATE_PRODSEQUENCE(request);
        }
        
        public System.Threading.Tasks.Task<Y_PP_CL_CREATE_PRODSEQUENCEResponse> Y_PP_CL_CREATE_PRODSEQUENCEAsync(Y_PP_CL_CREATE_PRODSEQUENCERequest request) {
            return base.Channel.Y_PP_CL_CREATE_PRODSEQUENCEAsync(request);
        }
        
        public Y_PP_CL_GET_SEQUENCE_QTYResponse Y_PP_CL_GET_SEQUENCE_QTY(Y_PP_CL_GET_SEQUENCE_QTYRequest request) {
            return base.Channel.Y_PP_CL_GET_SEQUENCE_QTY(request);
        }
        
        public System.Threading.Tasks.Task<Y_PP_CL_GET_SEQUENCE_QTYResponse> Y_PP_CL_GET_SEQUENCE_QTYAsync(Y_PP_CL_GET_SEQUENCE_QTYRequest request) {
            return base.Channel.Y_PP_CL_GET_SEQUENCE_QTYAsync(request);
        }
    }
}

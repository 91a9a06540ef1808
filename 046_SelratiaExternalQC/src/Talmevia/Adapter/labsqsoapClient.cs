namespace Selratia.ExternalQC.Talmevia.Adapter {
    using System.Xml.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class labsqsoapClient : System.ServiceModel.ClientBase<labsqsoap>, labsqsoap {
        
        public labsqsoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public WriteResponse write(WriteRequest request) {
            return base.Channel.write(request);
        }
        
        public ReadResponse read(ReadRequest request) {
            return base.Channel.read(request);
        }
        
        public TestResponse test(TestRequest request) {
            return base.Channel.test(request);
        }
        
        public string hello(string request) {
            return base.Channel.hello(request);
        }
        
        public SetReadResponse setRead(SetReadRequest request) {
            return base.Channel.setRead(request);
        }
        
        public QueryInstrumentResponse queryInstrument(QueryInstrumentRequest request) {
            return base.Channel.queryInstrument(request);
        }
        
        public QueryWorklistResponse queryWorklist(QueryWorklistRequest request) {
            return base.Channel.queryWorklist(request);
        }
        
        public SetWorklistResponse setWorklist(SetWorklistRequest request) {
            return base.Channel.setWorklist(request);
        }
        
        public SendResultResponse sendResult(SendResultRequest request) {
            return base.Channel.sendResult(request);
        }
    }
}

using Selratia.Services.Legacy;
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class EPQWebService_MultiplexSoapClient : System.ServiceModel.ClientBase<EPQWebService_MultiplexSoap>, EPQWebService_MultiplexSoap
{
	
	public EPQWebService_MultiplexSoapClient()
	{
	}
	
	public EPQWebService_MultiplexSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
			base(binding, remoteAddress)
	{
	}
	
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	EPQWebService_T1Response1 EPQWebService_MultiplexSoap.EPQWebService_T1(EPQWebService_T1Request request)
	{
		return base.Channel.EPQWebService_T1(request);
	}
	
	public EPQWebService_T1Response EPQWebService_T1(ibsinfo ibsinfo, EPQWebService_T1 EPQWebService_T11)
	{
		EPQWebService_T1Request inValue = new EPQWebService_T1Request();
		inValue.ibsinfo = ibsinfo;
		inValue.EPQWebService_T1 = EPQWebService_T11;
		EPQWebService_T1Response1 retVal = ((EPQWebService_MultiplexSoap)(this)).EPQWebService_T1(inValue);
		return retVal.EPQWebService_T1Response;
	}
	
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	System.Threading.Tasks.Task<EPQWebService_T1Response1> EPQWebService_MultiplexSoap.EPQWebService_T1Async(EPQWebService_T1Request request)
	{
		return base.Channel.EPQWebService_T1Async(request);
	}
	
	public System.Threading.Tasks.Task<EPQWebService_T1Response1> EPQWebService_T1Async(ibsinfo ibsinfo, EPQWebService_T1 EPQWebService_T1)
	{
		EPQWebService_T1Request inValue = new EPQWebService_T1Request();
		inValue.ibsinfo = ibsinfo;
		inValue.EPQWebService_T1 = EPQWebService_T1;
		return ((EPQWebService_MultiplexSoap)(this)).EPQWebService_T1Async(inValue);
	}
	
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	EPQWebService_T2aResponse1 EPQWebService_MultiplexSoap.EPQWebService_T2a(EPQWebService_T2aRequest request)
	{
		return base.Channel.EPQWebService_T2a(request);
	}
	
	public EPQWebService_T2aResponse EPQWebService_T2a(ibsinfo ibsinfo, EPQWebService_T2a EPQWebService_T2a1)
	{
		EPQWebService_T2aRequest inValue = new EPQWebService_T2aRequest();
		inValue.ibsinfo = ibsinfo;
		inValue.EPQWebService_T2a = EPQWebService_T2a1;
		EPQWebService_T2aResponse1 retVal = ((EPQWebService_MultiplexSoap)(this)).EPQWebService_T2a(inValue);
		return retVal.EPQWebService_T2aResponse;
	}
	
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	System.Threading.Tasks.Task<EPQWebService_T2aResponse1> EPQWebService_MultiplexSoap.EPQWebService_T2aAsync(EPQWebService_T2aRequest request)
	{
		return base.Channel.EPQWebService_T2aAsync(request);
	}
	
	public System.Threading.Tasks.Task<EPQWebService_T2aResponse1> EPQWebService_T2aAsync(ibsinfo ibsinfo, EPQWebService_T2a EPQWebService_T2a)
	{
		EPQWebService_T2aRequest inValue = new EPQWebService_T2aRequest();
		inValue.ibsinfo = ibsinfo;
		inValue.EPQWebService_T2a = EPQWebService_T2a;
		return ((EPQWebService_MultiplexSoap)(this)).EPQWebService_T2aAsync(inValue);
	}
	
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	EPQWebService_T2bResponse1 EPQWebService_MultiplexSoap.EPQWebService_T2b(EPQWebService_T2bRequest request)
	{
		return base.Channel.EPQWebService_T2b(request);
	}
	
	public EPQWebService_T2bResponse EPQWebService_T2b(ibsinfo ibsinfo, EPQWebService_T2b EPQWebService_T2b1)
	{
		EPQWebService_T2bRequest inValue = new EPQWebService_T2bRequest();
		inValue.ibsinfo = ibsinfo;
		inValue.EPQWebService_T2b = EPQWebService_T2b1;
		EPQWebService_T2bResponse1 retVal = ((EPQWebService_MultiplexSoap)(this)).EPQWebService_T2b(inValue);
		return retVal.EPQWebService_T2bResponse;
	}
	
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	System.Threading.Tasks.Task<EPQWebService_T2bResponse1> EPQWebService_MultiplexSoap.EPQWebService_T2bAsync(EPQWebService_T2bRequest request)
	{
		return base.Channel.EPQWebService_T2bAsync(request);
	}
	
	public System.Threading.Tasks.Task<EPQWebService_T2bResponse1> EPQWebService_T2bAsync(ibsinfo ibsinfo, EPQWebService_T2b EPQWebService_T2b)
	{
		EPQWebService_T2bRequest inValue = new EPQWebService_T2bRequest();
		inValue.ibsinfo = ibsinfo;
		inValue.EPQWebService_T2b = EPQWebService_T2b;
		return ((EPQWebService_MultiplexSoap)(this)).EPQWebService_T2bAsync(inValue);
	}
	
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	EPQWebService_T2cResponse1 EPQWebService_MultiplexSoap.EPQWebService_T2c(EPQWebService_T2cRequest request)
	{
		return base.Channel.EPQWebService_T2c(request);
	}
	
	public EPQWebService_T2cResponse EPQWebService_T2c(ibsinfo ibsinfo, EPQWebService_T2c EPQWebService_T2c1)
	{
		EPQWebService_T2cRequest inValue = new EPQWebService_T2cRequest();
		inValue.ibsinfo = ibsinfo;
		inValue.EPQWebService_T2c = EPQWebService_T2c1;
		EPQWebService_T2cResponse1 retVal = ((EPQWebService_MultiplexSoap)(this)).EPQWebService_T2c(inValue);
		return retVal.EPQWebService_T2cResponse;
	}
	
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	System.Threading.Tasks.Task<EPQWebService_T2cResponse1> EPQWebService_MultiplexSoap.EPQWebService_T2cAsync(EPQWebService_T2cRequest request)
	{
		return base.Channel.EPQWebService_T2cAsync(request);
	}
	
	public System.Threading.Tasks.Task<EPQWebService_T2cResponse1> EPQWebService_T2cAsync(ibsinfo ibsinfo, EPQWebService_T2c EPQWebService_T2c)
	{
		EPQWebService_T2cRequest inValue = new EPQWebService_T2cRequest();
		inValue.ibsinfo = ibsinfo;
		inValue.EPQWebService_T2c = EPQWebService_T2c;
		return ((EPQWebService_MultiplexSoap)(this)).EPQWebService_T2cAsync(inValue);
	}
}

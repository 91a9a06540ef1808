using Selratia.Services.Legacy;
using System.ServiceModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[MessageContract(IsWrapped = false)]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
public class EPQWebService_T2cResponse1
{
	
	[MessageBodyMember(Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c:response", Order=0)]
	public EPQWebService_T2cResponse EPQWebService_T2cResponse;
	
	public EPQWebService_T2cResponse1()
	{
	}
	
	public EPQWebService_T2cResponse1(EPQWebService_T2cResponse EPQWebService_T2cResponse)
	{
		this.EPQWebService_T2cResponse = EPQWebService_T2cResponse;
	}
}

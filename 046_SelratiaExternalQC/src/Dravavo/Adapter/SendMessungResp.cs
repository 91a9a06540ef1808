using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace Selratia.ExternalQC.Dravavo.Adapter;

[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
[DataContract(Name = "SendMessungResp", Namespace = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher")]
public class SendMessungResp
{
    [DataMember(Order = 0)]
    public int ErrorCode { get; set; }

    [DataMember(Order = 1)]
    public string ErrorMsg { get; set; }
}

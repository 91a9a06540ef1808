using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace Selratia.ExternalQC.Dravavo.Adapter;

[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
[DataContract(Name = "GetStandardResp", Namespace = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher")]
public class GetStandardResp
{
    [DataMember(Order = 0)]
    public int ErrorCode { get; set; }

    [DataMember(Order = 1)]
    public string ErrorMsg { get; set; }

    [DataMember(Order = 2)]
    public Standard Standard { get; set; }

    [DataMember(Order = 3)]
    public string TemplateBlob { get; set; }
}

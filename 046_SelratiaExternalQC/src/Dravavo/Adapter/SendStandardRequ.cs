using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace Selratia.ExternalQC.Dravavo.Adapter;

[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
[DataContract(Name = "SendStandardRequ", Namespace = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher")]
public class SendStandardRequ
{
    [DataMember(Order = 0)]
    public Standard Standard { get; set; }

    [DataMember(Order = 1)]
    public string Sprache { get; set; }
}

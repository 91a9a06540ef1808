using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace Selratia.ExternalQC.Dravavo.Adapter;

[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
[DataContract(Name = "SendMessungRequ", Namespace = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher")]
public class SendMessungRequ
{
    [DataMember(Order = 0)]
    public string DocumentKey { get; set; }

    [DataMember(Order = 1)]
    public string ProbenGuid { get; set; }

    [DataMember(Order = 2)]
    public string ProbenBlob { get; set; }

    [DataMember(Order = 3)]
    public string StandardGuid { get; set; }

    [DataMember(Order = 4)]
    public string StandardName { get; set; }

    [DataMember(Order = 5)]
    public string Sprache { get; set; }

    [DataMember(Order = 6)]
    public Messresultat[] Messresultate { get; set; }
}

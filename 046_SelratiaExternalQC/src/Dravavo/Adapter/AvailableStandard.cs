using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace Selratia.ExternalQC.Dravavo.Adapter;

[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
[DataContract(Name = "AvailableStandard", Namespace = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher")]
public class AvailableStandard
{
    [DataMember(Order = 0)]
    public string StandardGuid { get; set; }

    [DataMember(Order = 1)]
    public string StandardName { get; set; }

    [DataMember(Order = 2)]
    public string StandardColorPreview { get; set; }

    [DataMember(Order = 3)]
    public string StandardFolder { get; set; }

    [DataMember(Order = 4)]
    public CustomProperty[] CustomProperties { get; set; }
}

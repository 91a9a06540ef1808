using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace Selratia.ExternalQC.Dravavo.Adapter;

[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
[DataContract(Name = "Messgroesse", Namespace = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher")]
public class Messgroesse
{
    [DataMember(Order = 0)]
    public string MessgroesseName { get; set; }

    [DataMember(Order = 1)]
    public double LowerTolerance { get; set; }

    [DataMember(Order = 2)]
    public double UpperTolerance { get; set; }
}
